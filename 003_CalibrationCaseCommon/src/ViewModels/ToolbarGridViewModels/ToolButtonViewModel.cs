/*
 * A toolbar button item that adds a bindable command and a minimum width to the base title and
 * tooltip.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;

namespace CalibrationCaseCommon.ViewModels.ToolbarGridViewModels
{
    [POCOViewModel]
    public class ToolButtonViewModel : ToolItemViewModel
    {
        public virtual IDelegateCommand Command { get; set; }
        public int MinWidth { get; set; } 
    }
}
