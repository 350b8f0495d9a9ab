using System.ComponentModel;

namespace FenleLix.FirmwareAutoUpdateModels
{
    /// <summary>
    /// A row of a wizard step's device list: the tick box, the text shown and the device behind it.
    /// IsChecked raises PropertyChanged, so the step can follow the user's ticks.
    /// </summary>
    public class DeviceToUpdate : INotifyPropertyChanged
    {
        private bool _isChecked;

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                if (_isChecked == value)
                    return;
                _isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
            }
        }

        public string DeviceInfo { get; set; }

        public DeviceViewModel DeviceViewModel { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
