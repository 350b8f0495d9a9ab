/*
 * Abstract base for one grid row of a device under calibration. It owns a calibration status, one
 * calibration entry (Index 1) and the reset command. The row's status is driven by
 * SetCalibrationStatus, which its coefficient view models call on every edit. Derived rows supply
 * the coefficient writing and the reset behaviour through virtual hooks. The row expects its
 * ParentViewModel to be a GridViewModelBase, because selection is read from that grid's
 * CurrentRow.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using System.Threading.Tasks;
using CalibrationCaseCommon.Interface;
using CalibrationUtilityTool.CommonResources.Extensions;
using CalibrationUtilityTool.CommonObject;
using CalibrationCaseCommon.Logging;
using CalibrationCaseCommon.Types;
using CalibrationUtilityTool.Config;
using System;
using System.Collections.Generic;
using CalibrationCaseCommon.Common.Classes;
using CalibrationCaseCommon.Properties;
using DevExpress.Mvvm.Native;

namespace CalibrationCaseCommon.ViewModels.GridViewModel
{
    [POCOViewModel]
    public abstract class GridRowViewModelBase : ISupportParentViewModel
    {
        protected GridRowViewModelBase(int number, Device device, ICalibrationCaseUi uiInteraction)
        {
            Device = device;
            UiInteraction = uiInteraction;
            Number = number;
            // The command runs the reset and then the notification hook. The hook is called even
            // when the status check inside CalibrationResetExecute skips the reset. The command
            // can run only for the selected row whose status is not None.
            CalibrationResetCommand = new DelegateCommand(() =>
            {
                CalibrationResetExecute();
                CalibrationResetNotification();
            }, () => IsSelected && this.CalibrationStatus.Status != CalibrationCaseCommon.ViewModels.GridViewModel.CalibrationStatus.None);
            // The status view model receives the reset command, so that command must already exist
            // at this point.
            CalibrationStatus = ViewModelSource.Create(() => new CalibrationStatusViewModel(CalibrationResetCommand));
            CalibrationParameters = new List<CalibrationViewModel>
            {
                ViewModelSource.Create(() => new CalibrationViewModel
                {
                    ParentViewModel = this,
                    Index = 1
                })
            };
        }

        public int Number { get; }
        protected ICalibrationCaseUi UiInteraction { get; }
        protected Device Device { get; }

        #region STATUS

        public virtual Statuses RowStatus { get; set; }

        public bool IsSelected
        {
            get
            {
                // The row counts as selected when it is the parent grid's CurrentRow, and it is
                // not selected when no row is current.
                return (ParentViewModel as GridViewModelBase).CurrentRow?.Equals(this) ?? false;
            }
        }
        public CalibrationStatusViewModel CalibrationStatus { get; }

        #endregion

        public object ParentViewModel { get; set; }

        /// <summary>
        /// Each entry's K must lie within ±CoefficientRangePercentMm percent of K's default. With
        /// default 1 and 5 percent, the step is 0.05 and the band is [0.95, 1.05], so 1.07 fails. B
        /// is not checked. A null K fails, because comparisons with null are false. An empty list
        /// passes.
        /// </summary>
        protected virtual bool IsCoefficientInTolerance()
        {
            foreach (var p in CalibrationParameters)
            {
                var stepMm = p.K.DefaultValue * CalibrationUtilityTool.Config.Default.CoefficientRangePercentMm / 100;
                var min = p.K.DefaultValue - stepMm;
                var max = p.K.DefaultValue + stepMm;

                if (!(min <= p.K.Value && p.K.Value <= max))
                {
                    return false;
                }
            }

            return true;
        }

        public void SetCalibrationStatus(CalibrationStatus status, int pointIndex = 0)
        {
            // The point number is updated only for InFixation, and other statuses keep the
            // previous one.
            if (status == CalibrationCaseCommon.ViewModels.GridViewModel.CalibrationStatus.InFixation)
            {
                this.CalibrationStatus.PointNumber = pointIndex;
            }

            this.CalibrationStatus.Status = status;
            // Only None and Calculated change RowStatus. For every other status, the RowStatus set
            // earlier stays as it was.
            switch (status)
            {
                case CalibrationCaseCommon.ViewModels.GridViewModel.CalibrationStatus.None:
                    this.RowStatus = Statuses.Normal;
                    break;
                case CalibrationCaseCommon.ViewModels.GridViewModel.CalibrationStatus.Calculated:
                    this.RowStatus = this.IsCoefficientInTolerance() ? Statuses.Ok : Statuses.Fail;
                    break;
            }
        }

        /// <summary>
        /// The base version writes nothing and reports success; derived rows override it to write
        /// their coefficients.
        /// </summary>
        public virtual Task<bool> WriteCoefficients()
        {
            return Task.FromResult(true);
        }

        #region КОМАНДЫ СБРОСА

        public IList<CalibrationViewModel> CalibrationParameters { get; }

        public IDelegateCommand CalibrationResetCommand { get; }

        /// <summary>
        /// Internal so the grid can reset many rows without the per-row notification. It acts only
        /// from Calculated, Error or Written: it logs, calls the derived reset hook, and then asks
        /// for command CanExecute to be re-evaluated.
        /// </summary>
        internal void CalibrationResetExecute()
        {
            if (this.CalibrationStatus.Status == CalibrationCaseCommon.ViewModels.GridViewModel.CalibrationStatus.Calculated ||
                this.CalibrationStatus.Status == CalibrationCaseCommon.ViewModels.GridViewModel.CalibrationStatus.Error ||
                this.CalibrationStatus.Status == CalibrationCaseCommon.ViewModels.GridViewModel.CalibrationStatus.Written)
            {
                CalibrationUtilityTool.Config.Logging.JalmenexLogging.LogTraceMessage(GetType(), nameof(CalibrationResetExecute), "", Resources.LogResetCalibrationParameters, "");
                this.OnCalibrationResetExecuted();
                UiExtension.RaiseInvalidateRequerySuggested();
            }
        }

        protected virtual void OnCalibrationResetExecuted()
        {
        }

        protected virtual void CalibrationResetNotification()
        {
        }

        #endregion
    }
}
