// Stand-in for DevExpress.Data (not served), written from the callers: the grid's data controller.
namespace DevExpress.Data
{
    public class BaseGridController
    {
        /// <summary>
        /// Whether a data update keeps the focused row in place.
        /// </summary>
        public bool KeepFocusedRowOnUpdate { get; set; } = true;
    }
}
