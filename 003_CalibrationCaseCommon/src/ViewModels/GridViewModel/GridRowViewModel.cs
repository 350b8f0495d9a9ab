using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Calibration.Configuration.NodeOptions;
using Calibration.Configuration.TreeNodes;
using CalibrationCalculation.Interfaces;
using CalibrationCalculation.Models;
using CalibrationCaseCommon.Interface;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonObject.Communication;
using CalibrationUtilityTool.Config.Logging;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using Status = CalibrationCaseCommon.ViewModels.GridViewModel.CalibrationStatus;

namespace CalibrationCaseCommon.ViewModels.GridViewModel
{
    /// <summary>
    /// Строка грида калибровки канала: polls the channel signal, fixes the check points, and when
    /// all are fixed calculates K and B of each segment (segment i from points i and i+1, a single
    /// segment from all points; X is the device value, Y the reference) and writes them.
    /// </summary>
    [POCOViewModel]
    public class GridRowViewModel : GridRowViewModelBase
    {
        private readonly ICalibrationCalculation _calcAlgorithm;
        private bool _presetApplied;

        public GridRowViewModel(int number, IList<Parameter> genericParameters, IList<Parameter> valueParameters,
            IList<CalibrationViewModel> calibrations, IList<CheckPointViewModel> checkPoints, Device device,
            ICalibrationCaseUi uiInteraction, ICalibrationCalculation calcAlgorithm)
            : base(number, device, uiInteraction)
        {
            GenericParameters = genericParameters;
            ValueParameters = valueParameters;
            CheckPoints = checkPoints;
            _calcAlgorithm = calcAlgorithm;
            // Rows given their own coefficient segments use them instead of the single default pair.
            if (calibrations != null)
            {
                CalibrationParameters.Clear();
                foreach (var calibration in calibrations)
                {
                    calibration.ParentViewModel = this;
                    CalibrationParameters.Add(calibration);
                }
            }

            Signal = ViewModelSource.Create(() => new SignalViewModel { ParentViewModel = this });
            MeasuringValue = ViewModelSource.Create(() => new MeasuringValueViewModel { ParentViewModel = this });
            foreach (var checkPoint in CheckPoints)
            {
                checkPoint.ParentViewModel = this;
                checkPoint.FixedChanged += (s, e) => OnCheckpointFixedChanged(checkPoint.Index, checkPoint.Fixed);
                checkPoint.FixedError += (s, e) => SetCalibrationStatus(Status.Error);
                // Sampling a point shows the row as fixing that point.
                if (checkPoint is INotifyPropertyChanged notifying)
                    notifying.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == nameof(CheckPointViewModel.IsBusy) && checkPoint.IsBusy)
                            SetCalibrationStatus(Status.InFixation, checkPoint.Index);
                    };
            }
        }

        public IList<Parameter> GenericParameters { get; }

        public IList<Parameter> ValueParameters { get; }

        public IList<CheckPointViewModel> CheckPoints { get; }

        public SignalViewModel Signal { get; }

        public MeasuringValueViewModel MeasuringValue { get; }

        /// <summary>
        /// Polling skips the row while it is set (presets are being written).
        /// </summary>
        public bool IsSuspend { get; set; }

        /// <summary>
        /// Default coefficients are in the device; they are replaced by the previous ones when the
        /// row is left unwritten.
        /// </summary>
        public bool DefCoefficientApplied { get; set; }

        #region Presets

        /// <summary>
        /// Writes the row's presets once until RestorePreset; it runs in the background.
        /// </summary>
        public void SetPreset()
        {
            if (_presetApplied) return;
            _presetApplied = true;
            _ = RunSuspended(SetGenericPreset);
        }

        public void RestorePreset()
        {
            if (!_presetApplied) return;
            _presetApplied = false;
            _ = RunSuspended(async () =>
            {
                if (DefCoefficientApplied && await RestoreCoefficientPreset())
                    DefCoefficientApplied = false;
                return await RestoreGenericPreset();
            });
        }

        public async Task SetDefCoefficient()
        {
            if (!DefCoefficientApplied && await SetDefCoefficientPreset())
                DefCoefficientApplied = true;
        }

        /// <summary>
        /// One row's preset work at a time per device: the row left restores its values before the
        /// row selected writes its own, as both go through the device's one access register.
        /// </summary>
        private static readonly ConditionalWeakTable<Device, SemaphoreSlim> PresetGates = new ConditionalWeakTable<Device, SemaphoreSlim>();

        private async Task<bool> RunSuspended(Func<Task<bool>> action)
        {
            IsSuspend = true;
            var gate = PresetGates.GetValue(Device, d => new SemaphoreSlim(1, 1));
            await gate.WaitAsync();
            try
            {
                return await action();
            }
            catch (Exception exception)
            {
                JalmenexLogging.LogErrorException(GetType(), nameof(RunSuspended), Number.ToString(), exception);
                return false;
            }
            finally
            {
                gate.Release();
                IsSuspend = false;
            }
        }

        protected virtual Task<bool> SetGenericPreset() => Task.FromResult(true);

        protected virtual Task<bool> RestoreGenericPreset() => Task.FromResult(true);

        protected virtual Task<bool> SetDefCoefficientPreset() => Task.FromResult(true);

        protected virtual Task<bool> RestoreCoefficientPreset() => Task.FromResult(true);

        #endregion

        /// <summary>
        /// Reads the channel's signal parameter (SignalOption) into Signal; a failed read clears it.
        /// </summary>
        public virtual async Task Polling(CancellationToken cancellationToken)
        {
            var signalParameter = ValueParameters.First(e => e.Options.OfType<SignalOption>().Any());
            var values = await Device.ReadParameters(new[] { signalParameter });
            Signal.SetSignal(values.Any() ? values.First().Value : null);
        }

        public virtual bool IsMeasuringValid(bool checkpointMeasuring)
        {
            return checkpointMeasuring;
        }

        /// <summary>
        /// Called by the grid when this row becomes its current row.
        /// </summary>
        internal void Select()
        {
            SetPreset();
            OnRowSelectedChanged();
        }

        protected virtual void OnRowSelectedChanged()
        {
        }

        /// <summary>
        /// Fixing the last point calculates the coefficients; releasing a point drops them.
        /// </summary>
        protected virtual void OnCheckpointFixedChanged(int idx, bool value)
        {
            if (!value)
            {
                if (CalibrationStatus.Status == Status.Calculated)
                    SetCalibrationStatus(Status.None);
                return;
            }

            if (!CheckPoints.All(p => p.Fixed))
                return;
            try
            {
                var points = CheckPoints.OrderBy(p => p.Index)
                    .Select(p => new CheckPoint { X = p.DeviceValue.Value, Y = p.MeasuringValue.Value }).ToList();
                for (var i = 0; i < CalibrationParameters.Count; i++)
                {
                    var segmentPoints = CalibrationParameters.Count == 1 ? points : points.Skip(i).Take(2).ToList();
                    var setting = _calcAlgorithm.Calculation(segmentPoints);
                    CalibrationParameters[i].K.Value = setting.K;
                    CalibrationParameters[i].B.Value = setting.B;
                }
                SetCalibrationStatus(Status.Calculated);
            }
            catch (Exception exception)
            {
                JalmenexLogging.LogErrorException(GetType(), nameof(OnCheckpointFixedChanged), Number.ToString(), exception);
                SetCalibrationStatus(Status.Error);
            }
        }

        /// <summary>
        /// Writes K and B of each segment into the value parameters with CoefKOption/CoefBOption of
        /// that segment; on success the check points are released for the next calibration.
        /// </summary>
        public override async Task<bool> WriteCoefficients()
        {
            var parameters = new List<Parameter>();
            foreach (var cPar in CalibrationParameters)
            {
                foreach (var p in ValueParameters.Where(p => p.Options.OfType<CoefOption>().Any(o => o.Segment == cPar.Index)))
                {
                    p.DefaultValue = p.Options.OfType<CoefKOption>().Any() ? cPar.K.ValueNotNullable : cPar.B.ValueNotNullable;
                    parameters.Add(p);
                }
            }

            var result = await Device.WriteParameters(parameters);
            var written = result.Status == ReadWriteStatus.Success;
            SetCalibrationStatus(written ? Status.Written : Status.Error);
            if (written)
            {
                ReleaseCheckPoints();
                DefCoefficientApplied = false;
            }
            return written;
        }

        protected override void OnCalibrationResetExecuted()
        {
            ReleaseCheckPoints();
            foreach (var cPar in CalibrationParameters)
                cPar.SetNull();
            SetCalibrationStatus(Status.None);
        }

        private void ReleaseCheckPoints()
        {
            foreach (var checkPoint in CheckPoints)
            {
                checkPoint.Fixed = false;
                checkPoint.ResetValue();
            }
        }
    }
}
