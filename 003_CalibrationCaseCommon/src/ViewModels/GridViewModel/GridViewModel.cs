using System.Windows.Media;
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseCommon.ViewModels.GridViewModel
{
    /// <summary>
    /// Грид калибровки одного параметра: the case type ("ReferenceSignal", "MeasurementMeans",
    /// "Manually") and the wiring scheme shown by the scheme button.
    /// </summary>
    [POCOViewModel]
    public class GridViewModel : GridViewModelBase
    {
        public string CalibrationCaseType { get; set; }

        public ImageSource Scheme { get; set; }

        /// <summary>
        /// The row that is left restores its presets; the new current row sets its own.
        /// </summary>
        protected override void BeforeCurrentRowChanged(GridRowViewModelBase value)
        {
            (value as GridRowViewModel)?.RestorePreset();
        }

        protected override void AfterCurrentRowChanged(GridRowViewModelBase value)
        {
            (value as GridRowViewModel)?.Select();
        }
    }
}
