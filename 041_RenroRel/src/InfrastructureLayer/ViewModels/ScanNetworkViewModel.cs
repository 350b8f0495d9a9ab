/*
 * Edits and checks the start and end addresses of a network scan and writes valid values into the
 * MainCommunication model. The allowed range comes from the protocol address length. The two
 * string properties parse input, check it against that range and then against each other. One
 * shared error slot holds the message and which field it belongs to, and the IDataErrorInfo
 * members report it. A fresh property-change notice makes the binding read that error again.
 */
using System;
using System.ComponentModel;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using FenleLix.Localization.Properties;

namespace RenroRel.InfrastructureLayer.ViewModels
{
    /// <summary>
    /// The POCO attribute lets DevExpress generate the notifying subclass that the
    /// RaisePropertyChanged calls below rely on.
    /// </summary>
    [POCOViewModel]
    public class ScanNetworkViewModel : IDataErrorInfo
    {
        /// <summary>
        /// Upper limits per address length; 247 with a lower bound of 1 is the narrowed 8-length
        /// range.
        /// </summary>
        private const int MaxAddress11 = 2039;
        private const int MaxAddress8 = 254;
        private const int MaxAddress8Cropped = 247;
        private const int MaxAddress6 = 63;
        private const int MinAddress8Cropped = 1;

        private readonly MainCommunication _model;
        /// <summary>
        /// Only one error is held at a time; setting either field overwrites the error of the
        /// other.
        /// </summary>
        private ValidationError _errorType;
        /// <summary>
        /// The message shown for the field named by _errorType, also returned by Error.
        /// </summary>
        private string _lastError;

        /// <summary>
        /// Set only by SetAddressRange; defaults to 0 until then.
        /// </summary>
        public int MaxAddress { get; private set; }

        public int MinAddress { get; private set; }

        public ScanNetworkViewModel(MainCommunication model, int addressLength, bool isAddressCropped = false)
        {
            _model = model;
            SetAddressRange(addressLength, isAddressCropped);
        }

        /// <summary>
        ///     Устанавливает диапазон разрешенных адресов для устройства, согласно используемому протоколу
        /// </summary>
        /// <param name="addressLength">Количество разрешенных адресов</param>
        /// <param name="isAddressCropped">
        ///     Дополнительный параметр, требовался для M-в-Mini-В, так как
        ///     допустимый диапазон 1-247
        /// </param>
        public void SetAddressRange(int addressLength, bool isAddressCropped = false)
        {
            // Only the cropped 8-length case sets MinAddress; the other cases leave it as it was,
            // which is 0 on a new instance. A length other than 6, 8 or 11 leaves both bounds
            // unchanged.
            switch (addressLength)
            {
                case 6:
                    MaxAddress = MaxAddress6;
                    break;
                case 11:
                    MaxAddress = MaxAddress11;
                    break;
                case 8:
                    if (isAddressCropped)
                    {
                        MinAddress = MinAddress8Cropped;
                        MaxAddress = MaxAddress8Cropped;
                    }
                    else
                    {
                        MaxAddress = MaxAddress8;
                    }
                    break;
            }

            // Notifies all properties, so bound fields and their error texts are read again under
            // the new range.
            this.RaisePropertiesChanged();
        }

        public string AddressStart
        {
            get
            {
                // Returning empty for a blank entry keeps the box empty instead of showing the old
                // model value.
                if (_errorType == ValidationError.StartValue)
                {
                    return string.Empty;
                }

                return _model.AddressStart.ToString();
            }
            set
            {
                // Blank input records an error and refreshes the field; the model keeps its
                // previous start address.
                if (string.IsNullOrEmpty(value))
                {
                    _lastError = string.Format(Resources.WrongAddress, MinAddress, MaxAddress);
                    _errorType = ValidationError.StartValue;
                    this.RaisePropertyChanged(vm => vm.AddressStart);
                    return;
                }

                // Out-of-range input records an error without a change notice and without touching
                // the model. Non-numeric text makes Convert.ToInt32 throw FormatException here.
                if (!ValidateAddressRange(value))
                {
                    _lastError = string.Format(Resources.WrongAddress, MinAddress, MaxAddress);
                    _errorType = ValidationError.StartRange;
                    return;
                }

                // The model takes the value before the start/end check, so it keeps it even if
                // ValidateMin then records an error.
                _model.AddressStart = Convert.ToInt32(value);
                // With range 1..247 and end 10, entering 20 passes the range check, is stored, and
                // then fails here with the start-greater-than-end message.
                ValidateMin();
                this.RaisePropertyChanged(vm => vm.AddressStart);
            }
        }

        public string AddressEnd
        {
            get
            {
                if (_errorType == ValidationError.EndValue || _errorType == ValidationError.EndRange)
                {
                    return string.Empty;
                }

                return _model.AddressEnd.ToString();
            }
            set
            {
                // Same flow as AddressStart, with the end-related error kinds.
                if (string.IsNullOrEmpty(value))
                {
                    _lastError = string.Format(Resources.WrongAddress, MinAddress, MaxAddress);
                    _errorType = ValidationError.EndValue;
                    this.RaisePropertyChanged(vm => vm.AddressEnd);
                    return;
                }

                // Range failures store an error but raise no notice, so the binding's own
                // validation round is what shows it.
                if (!ValidateAddressRange(value))
                {
                    _lastError = string.Format(Resources.WrongAddress, MinAddress, MaxAddress);
                    _errorType = ValidationError.EndRange;
                    return;
                }

                // Written before the cross-check, as for the start address.
                _model.AddressEnd = Convert.ToInt32(value);
                ValidateMax();
                this.RaisePropertyChanged(vm => vm.AddressEnd);
            }
        }

        private bool ValidateAddressRange(string value)
        {
            // Both bounds are inclusive: with range 1..247, 1 and 247 pass, 0 and 248 fail.
            if (Convert.ToInt32(value) < MinAddress)
            {
                return false;
            }

            if (Convert.ToInt32(value) > MaxAddress)
            {
                return false;
            }

            return true;
        }


        private void ValidateMin()
        {
            // Equal start and end pass, so a scan of a single address is allowed.
            if (Convert.ToInt32(_model.AddressStart) > Convert.ToInt32(_model.AddressEnd))
            {
                _lastError = Resources.ConfigurationProtocol_RS_AddressMinGreaterThenMaxError;
                _errorType = ValidationError.StartRange;
                return;
            }

            _lastError = string.Empty;
            _errorType = ValidationError.None;
            // Clearing the error also refreshes the other field, so an end error left from an
            // earlier edit disappears once the pair is valid.
            this.RaisePropertyChanged(vm => vm.AddressEnd);
        }

        private void ValidateMax()
        {
            if (Convert.ToInt32(_model.AddressStart) > Convert.ToInt32(_model.AddressEnd))
            {
                _lastError = Resources.ConfigurationProtocol_RS_AddressMaxLesserThenMinError;
                _errorType = ValidationError.EndRange;
                return;
            }

            _lastError = string.Empty;
            _errorType = ValidationError.None;
            this.RaisePropertyChanged(vm => vm.AddressStart);
        }

        /// <summary>
        /// IDataErrorInfo lookup: the error text is returned only for the property the current
        /// error kind belongs to, and other names get an empty string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (_errorType == ValidationError.None)
                {
                    return string.Empty;
                }

                if ((_errorType == ValidationError.StartValue || _errorType == ValidationError.StartRange) &&
                    "AddressStart" == columnName)
                {
                    return _lastError;
                }

                if ((_errorType == ValidationError.EndValue || _errorType == ValidationError.EndRange) &&
                    "AddressEnd" == columnName)
                {
                    return _lastError;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Holds the last message even for a field that was fixed, until a successful cross-check
        /// clears it.
        /// </summary>
        public string Error
        {
            get { return _lastError; }
        }
    }
}
