/*
 * Pairs two coefficients, K (default 1) and B (default 0), for one calibration entry of a grid
 * row. The row must be its ParentViewModel. Each bulk method passes the same call to K and then to
 * B.
 */
using CalibrationCaseCommon.Extensions;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using ArgumentMode = CalibrationCaseCommon.ViewModels.GridViewModel.CalibrationParameterViewModel;

namespace CalibrationCaseCommon.ViewModels.GridViewModel
{
    [POCOViewModel]
    public class CalibrationViewModel : ISupportParentViewModel
    {
        public object ParentViewModel { get; set; }

        public CalibrationParameterViewModel K { get; }

        public CalibrationParameterViewModel B { get; }

        /// <summary>
        /// Both coefficients read input permission here, so they follow the parent row's
        /// calibration status.
        /// </summary>
        public bool CanInputCalibrationValue => ((GridRowViewModelBase)ParentViewModel).CalibrationStatus.CanInput;

        public int Index { get; set; }

        public CalibrationViewModel()
        {
            // Each coefficient is created as a POCO proxy and given this object as its parent, so
            // that its edits can reach the row through this object.
            this.K = ViewModelSource.Create(() => new ArgumentMode(1));
            this.K.ParentViewModel = this;
            this.B = ViewModelSource.Create(() => new ArgumentMode(0));
            this.B.ParentViewModel = this;
        }

        public void SetDefault()
        {
            this.K.SetDefault();
            this.B.SetDefault();
        }

        public void SetNull()
        {
            this.K.SetNull();
            this.B.SetNull();
        }

        public void SavePrevious()
        {
            this.K.SavePrevious();
            this.B.SavePrevious();
        }

        public void RestorePrevious()
        {
            this.K.RestorePrevious();
            this.B.RestorePrevious();
        }

        public void UpdateUI()
        {
            this.K.UpdateUI();
            this.B.UpdateUI();
        }
    }
}
