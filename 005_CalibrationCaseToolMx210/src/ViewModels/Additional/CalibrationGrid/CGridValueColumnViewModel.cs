/*
 * A numeric check point cell in a grid row; its display mask starts without a unit and is rebuilt
 * by the row's sensor cell when the sensor changes.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseToolMx210.ViewModels.Additional.CalibrationGrid
{
    [POCOViewModelAttribute]
    public class CGridValueColumnViewModel : ISupportParentViewModel
    {
        public CGridValueColumnViewModel()
        {
            // Default
            Mask = "####0.######";
        }

        public int Number { get; set; }

        public virtual double Value { get; set; }

        public bool IsEmpty { get; set; }

        public virtual string Mask { get; set; }

        public void UpdateMask(string unit)
        {
            // Unit "V" gives "####0.###### V".
            Mask = $"####0.###### {unit}";
        }
        public object ParentViewModel { get; set; }
    }
}
