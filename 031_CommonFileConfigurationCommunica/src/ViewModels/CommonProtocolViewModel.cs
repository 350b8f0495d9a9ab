/*
 * Holds the serial-line and addressing choices for file-configured devices as selectors with fixed
 * option lists, plus the configuration lists and the device address, for the UI to bind to.
 * Changes of the address-length selector are passed on through AdressLengthChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.IO.Ports;
using CommunicationsUiControls.ViewModels;
using DevExpress.Mvvm.DataAnnotations;

namespace CommonFileConfigurationCommunication.ViewModels
{
    /// <summary>
    /// Common protocol settings of file-configured devices: the configurations found, the one
    /// chosen, the serial-line settings, the address length (8 or 11 bits) and the device address.
    /// </summary>
    [POCOViewModel]
    public class CommonProtocolViewModel
    {
        public CommonProtocolViewModel()
        {
            DeviceConfigs = new ObservableCollection<DeviceConfigurationViewModel>();
            // Both lists start empty; this class only creates them, so whoever fills them decides
            // how the displayed list relates to the full one.
            DisplayedDeviceConfigs = new ObservableCollection<DeviceConfigurationViewModel>();
            // Each selector gets its allowed values and a value from that list: 9600 baud, no
            // parity, 8 data bits, one stop bit and 8-bit addresses.
            SpeedSettings = new SettingSelector<int>(new[] {2400, 4800, 9600, 14400, 19200, 28800, 38400, 57600, 115200}, 9600);
            ParitySettings = new SettingSelector<Parity>(new[] {Parity.None, Parity.Even, Parity.Odd}, Parity.None);
            DataBitsSettings = new SettingSelector<int>(new[] {7, 8}, 8);
            StopBitSettings = new SettingSelector<StopBits>(new[] {StopBits.One, StopBits.Two}, StopBits.One);
            AddressLengthSettings = new SettingSelector<int>(new[] {8, 11}, 8);
            // The sender of AdressLengthChanged is the new length.
            AddressLengthSettings.PropertyChanged += (sender, args) =>
            {
                // The handler runs for any property change of the selector, so the event can fire
                // without the length changing; when nothing is selected it is not raised.
                if (AddressLengthSettings.SelectedValue.HasValue)
                {
                    AdressLengthChanged?.Invoke(AddressLengthSettings.SelectedValue.Value, EventArgs.Empty);
                }
            };
        }

        public event EventHandler AdressLengthChanged;

        public virtual ObservableCollection<DeviceConfigurationViewModel> DeviceConfigs { get; protected set; }

        public virtual ObservableCollection<DeviceConfigurationViewModel> DisplayedDeviceConfigs { get; protected set; }

        public virtual DeviceConfigurationViewModel SelectedConfiguration { get; set; }

        public virtual DeviceConfigurationViewModel SelectedConfigurationToAdd { get; set; }

        public SettingSelector<int> SpeedSettings { get; }

        public SettingSelector<Parity> ParitySettings { get; }

        public SettingSelector<int> DataBitsSettings { get; }

        public SettingSelector<StopBits> StopBitSettings { get; }

        public SettingSelector<int> AddressLengthSettings { get; }

        public virtual int DeviceAddress { get; set; }
    }
}
