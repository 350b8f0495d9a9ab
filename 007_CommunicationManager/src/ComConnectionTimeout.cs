/*
 * Holds a timeout value that is loaded from and saved to the user setting ComConnectionTimeout,
 * and checks it against an inclusive range. Each assignment to Value recomputes IsValid and the
 * shared error text, then raises PropertyChanged, so a bound view can query Error or the indexer
 * for the message. SaveChanges writes the current Value back and persists the settings.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Configurer.CommonObjects.Interfaces;
using FenleLix.Localization.Properties;

namespace CommunicationManager
{
    public class ComConnectionTimeout : ITimeout, INotifyPropertyChanged, IDataErrorInfo
    {
        private const int Min = 1500;
        private const int Max = 10000;
        private string _error;
        private int _value;

        public int Value
        {
            get => _value;
            set
            {
                // The value is stored even when out of range, so a bound editor keeps what the
                // user typed.
                _value = value;
                if (ValidateAddressRange(value))
                {
                    IsValid = true;
                    _error = string.Empty;
                }
                else
                {
                    IsValid = false;
                    // For example, 1000 fails the check because it is below 1500, so the message
                    // is formatted with 1500 and 10000 as the bounds.
                    _error = string.Format(Resources.CommonSettingsConnectionTimeoutTip,
                        Min, Max);
                }
                OnPropertyChanged(nameof(Value));
            }
        }

        public bool IsValid { get; set; }

        public ComConnectionTimeout()
        {
            // A null or empty setting falls back to Min; int.Parse throws if the stored text is
            // not a whole number.
            Value = !string.IsNullOrEmpty(Properties.Settings.Default.ComConnectionTimeout)
                ? int.Parse(Properties.Settings.Default.ComConnectionTimeout)
                : Min;
        }

        /// <summary>
        /// Both bounds are inclusive, so 1500 and 10000 pass.
        /// </summary>
        private static bool ValidateAddressRange(int value)
        {
            if (value < Min)
                return false;
            if (value > Max)
                return false;
            return true;
        }

        #region IDataErrorInfo

        /// <summary>
        /// The same error is returned whatever the property name, since Value is the only validated
        /// property.
        /// </summary>
        public string this[string columnName] => _error;

        public string Error => _error;

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public methods

        public void SaveChanges()
        {
            // The value is saved without checking IsValid.
            Properties.Settings.Default.ComConnectionTimeout = Value.ToString();
            Properties.Settings.Default.Save();
        }

        #endregion

        #region Private methods

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
