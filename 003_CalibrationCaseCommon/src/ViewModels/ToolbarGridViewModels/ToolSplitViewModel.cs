/*
 * A toolbar separator item whose Width sets the gap it occupies.
 */
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseCommon.ViewModels.ToolbarGridViewModels
{
    [POCOViewModel]
    public class ToolSplitViewModel: ToolItemViewModel
    {
        public int Width { get; set; }
    }
}
