/*
 * Holds one editable calibration coefficient with two copies of its value: Value keeps full
 * precision, and ValueGui is the rounded, clamped copy the grid binds to. Edits through ValueGui
 * or digit key presses walk up ParentViewModel (parameter, then CalibrationViewModel, then
 * GridRowViewModelBase) and mark the row Calculated. SavePrevious and RestorePrevious give a
 * one-level undo, and DefaultValue is the fallback whenever Value is null.
 */
using CalibrationCaseCommon.Extensions;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.POCO;
using System;
using System.Windows.Input;

namespace CalibrationCaseCommon.ViewModels.GridViewModel
{
    [POCOViewModel]
    public class CalibrationParameterViewModel : ISupportParentViewModel
    {
        private double _prevValue;
        private double? _value;
        private double? _valueGui;

        public object ParentViewModel { get; set; }

        public double PrevValue
        {
            get => _prevValue;
        }

        public double DefaultValue { get; }

        public IDelegateCommand KeyPressCommand { get; }

        public CalibrationParameterViewModel(double initValue)
        {
            this.Value = default(double?);
            DefaultValue = initValue;
            _prevValue = initValue;
            // Reacts only to the top-row digit keys and the numpad digit keys. It copies the
            // displayed value into the full-precision field without raising a change notification,
            // then marks the row Calculated.
            KeyPressCommand = new DelegateCommand<KeyEventArgs>((arg) =>
            {
                if (arg.Key >= Key.D0 && arg.Key <= Key.D9 || arg.Key >= Key.NumPad0 && arg.Key <= Key.NumPad9)
                {
                    _value = _valueGui;
                    ((GridRowViewModelBase)((CalibrationViewModel)ParentViewModel).ParentViewModel).SetCalibrationStatus(
                        CalibrationStatus.Calculated);
                }
            });
        }

        public virtual bool IsVisible { get; set; }

        public double? Value
        {
            get => _value;
            set
            {
                if (!_value.Equals(value))
                {
                    _value = value;
                    // Only the display copy is rounded to CalibValueSignificantDigits, so Value
                    // keeps its exact number while ValueGui shows the rounded one.
                    _valueGui = _value?.RoundToSignificantDigits(Extensions.Extensions.CalibValueSignificantDigits);
                    this.RaisePropertyChanged(e => e.Value);
                    this.RaisePropertyChanged(e => e.ValueGui);
                }
            }
        }

        public double ValueNotNullable => Value ?? DefaultValue;

        public double? ValueGui
        {
            get => _valueGui;
            set
            {
                if (!_valueGui.Equals(value))
                {
                    // The value is clamped to the range -9999..9999 (for example, an entered 12000
                    // is stored as 9999), and both fields then take that same value unrounded. A
                    // null passes through unchanged, because a lifted comparison with null is
                    // false.
                    this.ValueGuiValidate(ref value);
                    _valueGui = value;
                    _value = value;
                    this.RaisePropertyChanged(e => e.ValueGui);
                    ((GridRowViewModelBase)((CalibrationViewModel)ParentViewModel).ParentViewModel).SetCalibrationStatus(
                        CalibrationStatus.Calculated);
                }
            }
        }

        private void ValueGuiValidate(ref double? val)
        {
            if (val < -9999)
            {
                val = -9999;
            }

            if (val > 9999)
            {
                val = 9999;
            }
        }

        public bool CanInputCalibrationValue
        {
            get
            {
                return ((CalibrationViewModel)ParentViewModel).CanInputCalibrationValue;
            }
        }

        public void SetDefault()
        {
            Value = DefaultValue;
        }

        public void SetNull()
        {
            Value = default(double?);
        }

        public void UpdateUI()
        {
            this.RaisePropertyChanged(e => e.CanInputCalibrationValue);
        }
        public void SavePrevious()
        {
            // A null Value is saved as DefaultValue. With Value null and DefaultValue 1, a later
            // RestorePrevious sets Value to 1, not back to null.
            _prevValue = this.ValueNotNullable;
        }

        public void RestorePrevious()
        {
            Value = _prevValue;
        }
    }
}
