/*
 * Describes one calibration grid column; Settings picks the cell template through
 * ColumnTemplateSelector, and the virtual properties get change notification from the DevExpress
 * POCO view model generator.
 */
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseToolMx210.ViewModels.Additional.CalibrationGrid
{
    [POCOViewModel]
    public class CGridColumnViewModel
    {
        public virtual bool IsVisible { get; set; }

        public string FieldBinding { get; set; }

        public string Header { get; set; }

        public virtual int Width { get; set; }

        public virtual bool ReadOnly { get; set; }

        public SettingsType Settings { get; set; }

        public bool MergingCell { get; set; }
    }

    public enum SettingsType
    {
        Label,
        Combobox,
        Edit
    }
}
