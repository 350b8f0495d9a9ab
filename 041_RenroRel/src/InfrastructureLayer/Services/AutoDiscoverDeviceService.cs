/*
 * Turns one candidate device configuration into a live device probe on a serial line. The
 * configuration file is loaded through the injected loader, and serial settings are built from the
 * values currently selected in the shared protocol view model. A device object is then created
 * from both, and its auto-detection check decides whether that device object is returned or null.
 * A returned device is only flagged as online and, if needed, as conflicted; reading its
 * parameters is left to the caller.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CommonFileConfigurationCommunication.Communications;
using CommonFileConfigurationCommunication.Factories;
using CommonFileConfigurationCommunication.ViewModels;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.ProjectClasses;
using RenroRel.ApplicationLayer.Interfaces;
using FenleLix.Localization.Properties;

namespace RenroRel.InfrastructureLayer.Services
{
    /// <summary>
    ///     Реализует функциональность обнаружения устройства на линии для автопоиска
    /// </summary>
    internal class AutoDiscoverDeviceService
    {
        /// <summary>
        /// Source of the serial-port values (speed, parity, data bits, stop bits, address length)
        /// read on every call; the constructor does not check it for null.
        /// </summary>
        private readonly CommonProtocolViewModel _commonProtocolViewModel;
        /// <summary>
        /// Loads the configuration file behind a view model entry; a null result means loading
        /// failed.
        /// </summary>
        private readonly ILoadDeviceConfiguration _loadDeviceConfigurationService;


        public AutoDiscoverDeviceService(CommonProtocolViewModel commonProtocolViewModel,
            ILoadDeviceConfiguration loadDeviceConfigurationService)
        {
            _commonProtocolViewModel = commonProtocolViewModel;
            _loadDeviceConfigurationService = loadDeviceConfigurationService;
        }

        /// <summary>
        ///     Выполняет поиск устройства для конкретной конфигурации со всеми возможными параметрами.
        ///     Если устройство найдено - возвращает объект устройства, иначе - null
        /// </summary>
        /// <param name="deviceConfiguration">Конфигурация устройства для поиска</param>
        /// <param name="channel">Канал связи</param>
        /// <param name="deviceAddress">Сетевой адрес устройства</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<Device> DiscoverAsync(CommunicationsUiControls.ViewModels.DeviceConfigurationViewModel deviceConfiguration, CommunicationChannel channel, string deviceAddress, CancellationToken cancellationToken)
        {
            // The shown loader catches every exception, including cancellation, and returns null,
            // so a missing or unreadable file ends the probe here instead of throwing.
            var configuration = await _loadDeviceConfigurationService.LoadConfigurationAsync(deviceConfiguration, cancellationToken);
            if (configuration == null)
            {
                return null;
            }

            // Settings are rebuilt on each call, so a change in the selected serial values takes
            // effect on the next probe.
            var communicationSettings = CreateCommunicationSettings(channel, deviceAddress);

            var additionalStatuses = new List<AdditionalStatus>();
            // The status list starts empty and is handed to the factory, so statuses added later
            // go into a list owned by this device only.
            var selectedDevice = DeviceFactory.CreateDevice(configuration, communicationSettings, additionalStatuses, deviceConfiguration.Category);

            // The probe result is the only thing that decides the outcome; the device object
            // already exists even when null is returned.
            switch (await selectedDevice.DeviceCommunication.CheckIsAutoDetected())
            {
                // NotSet is handled the same as NotDetected, so a check that never finished counts
                // as no device.
                case DeviceOnlineStatus.NotSet:
                case DeviceOnlineStatus.NotDetected:
                    {
                        return null;
                    }
                // A clean detection marks the device online with the conflict flag left as the
                // factory set it.
                case DeviceOnlineStatus.Detected:
                    {
                        selectedDevice.IsDeviceOnline = true;

                        return selectedDevice;
                    }
                // A conflict is still a device that answered, so it is returned online; the caller
                // uses IsDeviceConflict to rank it below a clean match.
                case DeviceOnlineStatus.Conflict:
                    {
                        selectedDevice.IsDeviceOnline = true;
                        selectedDevice.IsDeviceConflict = true;

                        return selectedDevice;
                    }

                // Any status value not listed above is handled as not found.
                default:
                    {
                        return null;
                    }
            }
        }

        /// <summary>
        ///     Создает настройки связи для устройства
        /// </summary>
        /// <param name="channel">Выбранный канал</param>
        /// <param name="deviceAddress">Сетевой адрес устройства</param>
        /// <returns>Настройки связи</returns>
        private JalmenexSerialPortDeviceCommunicationSettings CreateCommunicationSettings(CommunicationChannel channel, string deviceAddress)
        {
            // The channel is cast to SerialPortChannel, so any other channel type throws
            // InvalidCastException. An address length of 8 selects eight-symbol addressing; any
            // other value, 11 and 6 included, selects eleven-symbol addressing.
            return new JalmenexSerialPortDeviceCommunicationSettings(deviceAddress, (int)_commonProtocolViewModel.SpeedSettings.SelectedValue.Value,
                _commonProtocolViewModel.ParitySettings.SelectedValue.Value,
                (int)_commonProtocolViewModel.DataBitsSettings.SelectedValue.Value,
                _commonProtocolViewModel.StopBitSettings.SelectedValue.Value, ((SerialPortChannel)channel).PortName,
                _commonProtocolViewModel.AddressLengthSettings.SelectedValue.Value == 8
                    ? OwenioNet.Types.AddressLengthType.EightSymbolsAddress
                    : OwenioNet.Types.AddressLengthType.ElevenSymbolsAddress);
        }
    }
}
