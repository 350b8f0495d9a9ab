/*
 * Plain data for a label cell in the calibration grid, with a back reference to its parent view
 * model.
 */
using DevExpress.Mvvm;

namespace CalibrationCaseToolMx210.ViewModels.Additional.CalibrationGrid
{
    public class CGridLabelCellViewModel : ISupportParentViewModel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public int Number { get; set; }

        public object ParentViewModel { get; set; }
    }
}
