/*
 * Turns a raw signal reading into a display string and a nullable number, then passes the number
 * to every check point of the parent GridRowViewModel. Text readings are shown as they are but
 * count as no number, while numeric readings are shown rounded and stored exact. Command
 * re-evaluation is requested only when the number appears or disappears.
 */
using System;
using CalibrationCaseCommon.Extensions;
using CalibrationUtilityTool.CommonResources.Extensions;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Grid;

namespace CalibrationCaseCommon.ViewModels.GridViewModel
{
    [POCOViewModel]
    public class SignalViewModel : ISupportParentViewModel
    {
        public object ParentViewModel { get; set; }

        private double? _signal { get; set; }

        public virtual string SignalGui { get; set; }

        public void SetSignal(object value)
        {
            switch (value)
            {
                case null:
                    this.SignalGui = string.Empty;
                    this.Signal = default(double?);
                    break;
                case string signal:
                    this.SignalGui = signal;
                    this.Signal = default(double?);
                    break;
                default:
                    this.SignalGui =
                        Convert.ToDouble(value).RoundToSignificantDigits(Extensions.Extensions.ValueSignificantDigits)
                            .ToString();
                    this.Signal = Convert.ToDouble(value);
                    break;
            }

            ((GridRowViewModel)ParentViewModel).CheckPoints.ForEach(chk => chk.FillStatistics(this.Signal));
        }

        public double? Signal
        {
            get => _signal;
            private set
            {
                if (!_signal.Equals(value))
                {
                    var initNull = _signal == null;
                    _signal = value;
                    this.RaisePropertyChanged(e => e.Signal);
                    // Requery is triggered only on a null/non-null transition, not when one number
                    // replaces another.
                    if (initNull && value != null || !initNull && value == null)
                    {
                        UiExtension.RaiseInvalidateRequerySuggested();
                    }
                }
            }
        }
    }
}
