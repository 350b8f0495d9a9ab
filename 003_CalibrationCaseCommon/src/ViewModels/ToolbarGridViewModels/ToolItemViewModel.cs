/*
 * Abstract base for every toolbar item, with bindable title, tooltip, visibility and enabled
 * state. Items start visible and enabled.
 */
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseCommon.ViewModels.ToolbarGridViewModels
{
    [POCOViewModel]
    public abstract class ToolItemViewModel
    {
        public virtual string Title { get; set; }
        public virtual string Tooltip { get; set; }
        public virtual bool IsVisible { get; set; } = true;
        public virtual bool IsEnabled { get; set; } = true;
    }
}
