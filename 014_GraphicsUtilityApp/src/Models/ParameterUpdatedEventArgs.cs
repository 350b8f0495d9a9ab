/*
 * Event data for an updated parameter: besides the id passed to the base class, it carries the
 * name, color, line id and two decimal coefficients.
 */
namespace GraphicsUtility.App.Models
{
    public class ParameterUpdatedEventArgs : ParameterEventArgs
    {
        /// <summary>
        /// Only the name can be replaced after construction; every other value is fixed by the
        /// constructor.
        /// </summary>
        public string ParameterName { get; set; }
        public string Color { get; }
        public int LineId { get; }
        public decimal СoeffK { get; }
        public decimal СoeffB { get; }

        public ParameterUpdatedEventArgs(
            string parameterName,
            Guid parameterId,
            string color,
            int lineId,
            decimal сoeffK,
            decimal сoeffB) : base(parameterId)
        {
            Color = color;
            LineId = lineId;
            СoeffK = сoeffK;
            СoeffB = сoeffB;
            ParameterName = parameterName;
        }
    }
}
