/*
 * Models one check point of a calibration grid row, whose parent must be a GridRowViewModel. The
 * fix command awaits default coefficients when needed, then sets IsBusy, which starts sampling.
 * FillStatistics then collects signal values into a rolling buffer until enough are gathered. A
 * stable set fixes the point with its average; an unstable or missing signal raises FixedError
 * instead. The reset command clears the flag, and FixedChanged tells listeners of both
 * transitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Calibration.Configuration.TreeNodes;
using CalibrationCaseCommon.Interface;
using CalibrationUtilityTool.CommonResources.Extensions;
using CalibrationUtilityTool.Config.Logging;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;

namespace CalibrationCaseCommon.ViewModels.GridViewModel
{
	[POCOViewModel]
	public class CheckPointViewModel : ISupportParentViewModel
	{
		/// <summary>
		/// Allowed max-to-min spread of the samples, in percent; the TCJ parameter reads its own
		/// setting.
		/// </summary>
		private readonly double _signalDeviationPercent;
		private ICalibrationCaseUi _uiIteraction;
		private readonly List<double> _rollingAverage;
		public object ParentViewModel { get; set; }
		private int _index;

		/// <summary>
		/// Номер контрольной точки; the button captions show it, so they are set here, after the
		/// constructor.
		/// </summary>
		public int Index
		{
			// The setter writes into both buttons, so they must already exist; the full
			// constructor sets Index only after the base constructor creates them.
			get => _index;
			set
			{
				_index = value;
				PointFixed.Title = string.Format(Properties.Resources.CalibrationGridCheckpointBtnFixed_Txt, value);
				PointResetFixed.Title = string.Format(Properties.Resources.CalibrationGridCheckpointBtnUnfixed_Txt, value);
			}
		}

		public TypeDirectionIO Direction { get; }
		public string Unit { get; set; }

		#region Checkpoint flag

		public virtual bool Fixed { get; set; }

		/// <summary>
		/// DevExpress POCO calls this when the virtual Fixed changes, so exactly one of the
		/// fix/reset buttons is visible at a time.
		/// </summary>
		protected void OnFixedChanged()
		{
			PointFixed.Visible = !Fixed;
			PointResetFixed.Visible = Fixed;
		}

		public event EventHandler FixedChanged;

		private void OnFixedChangedCustom()
		{
			FixedChanged?.Invoke(this, new EventArgs());
		}

		public event EventHandler<FixedErrorEventArgs> FixedError;

		private void OnFixedError(FixedErrorEventArgs error)
		{
			FixedError?.Invoke(this, error);
		}

		#endregion

		#region Statistic
		public virtual bool IsBusy { get; set; }

		/// <summary>
		/// Starting a sample run discards old samples; ending one restores the wait cursor set in
		/// PointFixedExecute on the UI dispatcher.
		/// </summary>
		protected void OnIsBusyChanged()
		{
			if (IsBusy)
			{
				_rollingAverage.Clear();
			}
			else
			{
				_uiIteraction.DispatcherService?.BeginInvoke(() =>
				{
					Mouse.OverrideCursor = null;
					Mouse.UpdateCursor();
				});
			}
		}
		#endregion

		#region Values

		public double? DeviceValue { get; protected set; }

		public double? MeasuringValue { get; set; }

		public void ResetValue()
		{
			DeviceValue = null;
		}

		public virtual double? CheckPointValue { get; set; }

		public virtual double? InstructionValue { get; set; }
		#endregion


		public GridButtonViewModel PointFixed { get; set; }

		public GridButtonViewModel PointResetFixed { get; set; }

		public bool CanInput => !Fixed && !IsBusy;

		public Predicate<CheckPointViewModel> CustomCanPointFixed { get; set; }
		

		public CheckPointViewModel(ICalibrationCaseUi uiInteraction, string calibParamName)
		{
			_rollingAverage = new List<double>(5);
			_signalDeviationPercent = Properties.Settings.Default.SignalDeviationPercent;
			if (calibParamName == "TCJ")
			{
				_signalDeviationPercent = Properties.Settings.Default.SignalDeviationPercentTcj;
			}
			MeasuringValue = null;			
			_uiIteraction = uiInteraction;

			// The fix button is enabled only when all of these hold: the row is selected, its
			// measuring value is valid, the optional predicate passes (a null predicate counts as
			// true), a signal is present, the point is neither fixed nor busy, and the row status
			// allows input.
			Func<bool> canAction = () =>
			{
				bool customVerification =
					CustomCanPointFixed?.Invoke(this) ?? true;
				if (((GridRowViewModelBase)ParentViewModel).IsSelected &&
					((GridRowViewModel)ParentViewModel).IsMeasuringValid(MeasuringValue.HasValue) && customVerification)
				{
					if (((GridRowViewModel)ParentViewModel).Signal.Signal.HasValue && CanInput)
					{
						return ((GridRowViewModelBase)ParentViewModel).CalibrationStatus.CanInput;
					}
				}
				return false;
			};

			var pointFixedCommand = new AsyncCommand(PointFixedExecute, canAction, false, true);
			
			Func<bool> canResetAction = () => ((GridRowViewModelBase)ParentViewModel).IsSelected && Fixed && !IsBusy;
			// Only the flag is cleared; DeviceValue keeps its last average until ResetValue is
			// called.
			var pointResetFixedCommand = new DelegateCommand(() =>
			{
				Fixed = false;
                OnFixedChangedCustom();
							((GridRowViewModel)ParentViewModel).MeasuringValue.UpdateUI();
				UiExtension.RaiseInvalidateRequerySuggested();
			}, canResetAction, true);

			
			PointFixed = ViewModelSource.Create(() => new GridButtonViewModel()
			{
				Title = string.Format(Properties.Resources.CalibrationGridCheckpointBtnFixed_Txt, Index + 1),
				Visible = true,
				Command = pointFixedCommand,
				Tooltip = Properties.Resources.CalibrationGridColumnFixed_Txt
			});
			PointResetFixed = ViewModelSource.Create(() => new GridButtonViewModel()
			{
				Title = string.Format(Properties.Resources.CalibrationGridCheckpointBtnUnfixed_Txt, Index + 1),
				Visible = false,
				Command = pointResetFixedCommand,
				Tooltip = Properties.Resources.CalibrationGridColumnUnfixed_Txt
			});
		}

		public CheckPointViewModel(ICalibrationCaseUi uiInteraction, string calibParamName, int index, TypeDirectionIO direction)
			: this(uiInteraction, calibParamName)
		{
			Index = index;
			Direction = direction;
		}

		/// <summary>
		/// If no point of the row is fixed yet and its status is Default, default coefficients are
		/// awaited before sampling starts.
		/// </summary>
		private async Task PointFixedExecute()
		{
			_uiIteraction.DispatcherService?.BeginInvoke(() =>
			{
				Mouse.OverrideCursor = Cursors.Wait;
				Mouse.UpdateCursor();
			});

			if (
				((GridRowViewModel)ParentViewModel).CheckPoints.All(p => !p.Fixed)
				&&
				((GridRowViewModel)ParentViewModel).CalibrationStatus.Status == CalibStatus.Default)
			{
				await ((GridRowViewModel)ParentViewModel).SetDefCoefficient();
			}

			// From here on, FillStatistics accepts values until the run completes or fails.
			IsBusy = true;
			if (((GridRowViewModel)ParentViewModel).MeasuringValue.MeasuringValue.HasValue)
			{
				MeasuringValue = ((GridRowViewModel)ParentViewModel).MeasuringValue.MeasuringValue;
			}	
		}

		/// <summary>
		/// Samples are ignored unless a run is active. Example: with a count of 5 and samples 100,
		/// 101, 99, 100, 102, the spread is 102*100/99-100 ≈ 3.03%, which fails a 2% limit but
		/// passes a 5% one and fixes the average, 100.4.
		/// </summary>
		public void FillStatistics(double? value)
		{
			if (!IsBusy)
				return;
			
			if (value.HasValue)
			{
				_rollingAverage.Add(value.Value);
				if (_rollingAverage.Count >= Properties.Settings.Default.RollingAverageCount)
				{
					// Busy is cleared before the stability test, so the cursor is restored whether
					// the point is fixed or rejected.
					IsBusy = false;
					JalmenexLogging.LogTraceMessage(GetType(), "FillStatistics", 
						String.Join(",", _rollingAverage.Select(d => string.Format("[{0}]", d))),
						string.Format(Properties.Resources.LogTakeRollingAverageValueCheckPoint, Index), "");
					if (Math.Abs(_rollingAverage.Max()*100/_rollingAverage.Min() - 100) > _signalDeviationPercent)
					{
						OnFixedError(new UnstableFixedErrorEventArgs(TypeFixedError.SignalUnstable, _signalDeviationPercent));
						UiExtension.RaiseInvalidateRequerySuggested();
						return;
					}

					Fixed = true;
					DeviceValue = _rollingAverage.Average();
                    OnFixedChangedCustom();

					JalmenexLogging.LogTraceMessage(GetType(), "FillStatistics", DeviceValue.ToString(),
						string.Format(Properties.Resources.LogTakeAverageValueCheckPoint, Index), "");
				}	
			}
			else
			{
				// A missing value aborts the run at once, whatever has been collected; the buffer
				// is cleared when the next run starts.
				IsBusy = false;
				OnFixedError(new FixedErrorEventArgs(TypeFixedError.NoSignal));
			}
			((GridRowViewModel)ParentViewModel).MeasuringValue.UpdateUI();

			// Commands re-evaluate their CanExecute because Fixed and IsBusy have changed.
			UiExtension.RaiseInvalidateRequerySuggested();
		}
	}
}
