/*
 * Validates the Modbus address range for a network scan, bound to two text fields. AddressStart
 * and AddressEnd take strings, check them, and write valid values to the model as integers. A
 * single shared error state, _errorType together with _lastError, records the current problem. The
 * IDataErrorInfo indexer shows that message only on the field the error type belongs to. After a
 * successful edit, each setter re-checks the start-to-end order and notifies the opposite field,
 * so a stale error shown there is re-queried and cleared.
 */
using MxCommunicationRS.Communications;
using FenleLix.Localization.Properties;
using Jalmenex.UI.Framework.ViewModels;
using System;
using System.ComponentModel;
using System.Windows;

namespace MxCommunicationRS.ViewModels
{
    using Resources = FenleLix.Localization.Properties.Resources;

    /// <summary>
    /// Типы ошибок в данных
    /// </summary>
    public enum ValidationError
    {
        /// <summary>
        /// Пусто
        /// </summary>
        None = 0,
        /// <summary>
        /// Пустое значение для начала
        /// </summary>
        StartValue,
        /// <summary>
        /// Неправильный диапазон
        /// </summary>
        StartRange,
        /// <summary>
        /// Пустое значение для конца
        /// </summary>
        EndValue,
        /// <summary>
        /// Неправильный диапазон конца
        /// </summary>
        EndRange,
    }

    /// <summary>
    /// View-модель сканирования сети
    /// </summary>
    public class ScanNetworkViewModel : ViewModelBase, IDataErrorInfo
    {
        #region Fields
        /// <summary>
        /// Модель JalmenexCommunicationRS
        /// </summary>
        private readonly MainCommunication _model;
        /// <summary>
        /// Тип ошибок
        /// </summary>
        private ValidationError _errorType;
        /// <summary>
        /// Последняя ошибка
        /// </summary>
        private string _lastError;
        #endregion
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="model"></param>
        public ScanNetworkViewModel(MainCommunication model)
        {
            _model = model;
        }

        #region Properties
        /// <summary>
        /// Начало диапазона
        /// </summary>
        public string AddressStart
        {
            get
            {
                // After empty input the box stays blank instead of falling back to the model
                // value. The model still holds the previous number.
                if (_errorType == ValidationError.StartValue)
                {
                    return string.Empty;
                }

                return _model.AddressStart.ToString();
            }
            set
            {
                // Empty input leaves the model unchanged. It only records the error and notifies
                // the binding, so the indexer reports the message for this field.
                if (string.IsNullOrEmpty(value))
                {
                    _lastError = Resources.ModbusAddressValueError;
                    _errorType = ValidationError.StartValue;

                    OnPropertyChanged(() => AddressStart);

                    return;
                }

                // Convert.ToInt32 throws FormatException for non-numeric text and
                // OverflowException for very large numbers, and these leave the setter. For an
                // out-of-range value such as "300", the setter calls itself with the model's
                // current value. If that value is valid, the nested call runs ValidateMin, which
                // decides the final error state.
                if (!ValidateAddressRange(value))
                {
                    _errorType = ValidationError.StartRange;
                    AddressStart = _model.AddressStart.ToString();

                    return;
                }

                // The value is stored before the order check. For example, start 10 with end 5 is
                // kept in the model while the StartRange error is shown.
                _model.AddressStart = Convert.ToInt32(value);

                // ValidateMin raises no notification when it finds an error, so the notification
                // on the next line is what shows that error.
                ValidateMin();
                OnPropertyChanged(() => AddressStart);
            }
        }

        /// <summary>
        /// Конец диапазона
        /// </summary>
        public string AddressEnd
        {
            get
            {
                if (_errorType == ValidationError.EndValue)
                {
                    return string.Empty;
                }

                return _model.AddressEnd.ToString();
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    _lastError = Resources.ModbusAddressValueError;
                    _errorType = ValidationError.EndValue;

                    OnPropertyChanged(() => AddressEnd);

                    return;
                }

                // Same handling as AddressStart: the field reverts to the model's end value and
                // ValidateMax settles the error state.
                if (!ValidateAddressRange(value))
                {
                    _errorType = ValidationError.EndRange;
                    AddressEnd = _model.AddressEnd.ToString();

                    return;
                }

                _model.AddressEnd = Convert.ToInt32(value);

                ValidateMax();
                OnPropertyChanged(() => AddressEnd);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Проверка интервала адреса
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static bool ValidateAddressRange(string value)
        {
            // The valid range is 1 to 247 inclusive, the Modbus individual slave addresses. The
            // text is parsed separately for each bound.
            if (Convert.ToInt32(value) < 1)
            {
                return false;
            }

            if (Convert.ToInt32(value) > 247)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Проверка минимального значения
        /// </summary>
        private void ValidateMin()
        {
            // The comparison uses both model values, so an edit to either end can create this
            // error or clear it.
            if (Convert.ToInt32(_model.AddressStart) > Convert.ToInt32(_model.AddressEnd))
            {
                _lastError = Resources.ConfigurationProtocol_RS_AddressMinGreaterThenMaxError;
                _errorType = ValidationError.StartRange;

                return;
            }

            _lastError = string.Empty;
            _errorType = ValidationError.None;

            // Once start is no longer greater than end, notifying AddressEnd makes the binding
            // re-query the indexer for that field and remove its stale error.
            OnPropertyChanged(() => AddressEnd);
        }

        /// <summary>
        /// Проверка максимального значения
        /// </summary>
        private void ValidateMax()
        {
            // This mirrors ValidateMin but assigns the error to the end field, and on success it
            // refreshes AddressStart instead.
            if (Convert.ToInt32(_model.AddressStart) > Convert.ToInt32(_model.AddressEnd))
            {
                _lastError = Resources.ConfigurationProtocol_RS_AddressMaxLesserThenMinError;
                _errorType = ValidationError.EndRange;

                return;
            }

            _lastError = string.Empty;
            _errorType = ValidationError.None;

            OnPropertyChanged(() => AddressStart);
        }
        #endregion

        #region Implementation of IDateErroInfo

        /// <summary>
        /// Описания ошибок
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // Only one error exists at a time. A StartValue or StartRange error returns the
                // message only for "AddressStart", and an EndValue or EndRange error only for
                // "AddressEnd". Any other column gets an empty string.
                if (_errorType == ValidationError.None)
                {
                    return string.Empty;
                }

                if ((_errorType == ValidationError.StartValue) || (_errorType == ValidationError.StartRange))
                {
                    if (nameof(AddressStart) == columnName)
                    {
                        return _lastError;
                    }
                }

                if ((_errorType == ValidationError.EndValue) || (_errorType == ValidationError.EndRange))
                {
                    if (nameof(AddressEnd) == columnName)
                    {
                        return _lastError;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Реализация интерфейса
        /// </summary>
        public string Error
        {
            // This returns null until the first error or a successful validation assigns
            // _lastError.
            get { return _lastError; }
        }
        #endregion
    }
}
