/*
 * A toolbar item that only shows its title text, such as a direction label.
 */
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseCommon.ViewModels.ToolbarGridViewModels
{
    [POCOViewModel]
    public class ToolTextViewModel: ToolItemViewModel
    {
    }
}
