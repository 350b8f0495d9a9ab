/*
 * A checkable toolbar item tied to one calibration parameter's grid, carrying its direction,
 * parameter name and case type.
 */
using Calibration.Configuration.TreeNodes;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm;
using System.Linq;

namespace CalibrationCaseCommon.ViewModels.ToolbarGridViewModels
{
    [POCOViewModel]
    public class ToolCalibrationCheckedViewModel: ToolCheckedViewModel,ICalibrationDescription,ISupportParentViewModel
    {
        protected override bool CanCommand()
        {
            // An item that is already checked needs only to be enabled. No row check applies.
            if (IsChecked) return IsEnabled;
            var toolGrid = ParentViewModel as ToolbarGridViewModel;
            if (toolGrid != null)
            {
                // If the parent is not a ToolbarGridViewModel, or no item is checked, only
                // IsEnabled decides.
                var other = toolGrid.Items.FirstOrDefault(e => e.IsChecked);
                if (other!=null)
                {
                    // Switching is allowed only if every row of the checked grid has status value
                    // 0 or Written. For example, statuses 0, Written, Written allow it, but one
                    // row in any other status blocks it.
                    var allWritten = other.CalibrationGrid.Rows.All(r => (int)r.CalibrationStatus.Status == 0|| r.CalibrationStatus.Status == CalibrationStatus.Written);
                    return IsEnabled && allWritten;
                }
            }
            return IsEnabled;
        }

        public TypeDirectionIO Direction { get; set; }
        public string CalibrationParameter { get; set; }
        public string CalibrationCase { get; set; }
        public GridViewModel.GridViewModel CalibrationGrid { get; set; }

        public object ParentViewModel { get; set; }
    }
}
