using System.Windows;

namespace CalibrationCaseCommon.ViewModels.GridViewModel
{
    /// <summary>
    /// Колонка грида: FieldBinding is the binding path of its cells.
    /// </summary>
    public class GridColumnViewModel
    {
        public string Header { get; set; }

        public string FieldBinding { get; set; }

        public SettingsType Settings { get; set; }

        public bool ReadOnly { get; set; }

        public bool BestFit { get; set; }

        public int Width { get; set; }

        public HorizontalAlignment HContentAligment { get; set; }

        public HorizontalAlignment HHeaderContentAligment { get; set; }
    }
}
