using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using CommonMxCommunication;
using CommonMxCommunication.Communications;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.Interfaces;
using Configurer.CommonObjects.ProjectClasses;
using MxCommunicationRS.InfrastructureLayer.Details.Services;
using MxCommunicationRS.ViewModels;
using MxCommunicationRS.Views;

namespace MxCommunicationRS.Communications
{
    /// <summary>
    /// Подключение MX-устройств по Modbus RTU (RS-485): поиск по адресу и сканирование диапазона
    /// адресов на последовательном порту.
    /// </summary>
    [Export(typeof(ICommunication))]
    public class MainCommunication : ICommunication
    {
        /// <summary>
        /// Types this plug-in adds for data-contract serialization. KnownTypes appends the Modbus
        /// connection types (ParameterCommunication, StringValidator, converters and services).
        /// </summary>
        private readonly List<Type> _knownTypes = new List<Type>
        {
            typeof(MxRsDeviceCommunication),
        };

        private readonly ScanNetworkViewModel _scanNetworkViewModel;
        private readonly ReadConfigurationService _readConfigurationService = new ReadConfigurationService();

        public MainCommunication()
        {
            _scanNetworkViewModel = new ScanNetworkViewModel(this);
        }

        /// <summary>
        /// Адрес устройства для поиска.
        /// </summary>
        public int Address { get; set; } = 1;

        /// <summary>
        /// Начало диапазона сканирования.
        /// </summary>
        public int AddressStart { get; set; } = 1;

        /// <summary>
        /// Конец диапазона сканирования.
        /// </summary>
        public int AddressEnd { get; set; } = 247;

        /// <summary>
        /// Настройки линии для поиска и сканирования.
        /// </summary>
        public SerialCommunicationSettings CommunicationSettings { get; } = new SerialCommunicationSettings
        {
            BaudRate = 9600,
            Parity = Parity.None,
            DataBits = 8,
            StopBits = StopBits.One
        };

        public IEnumerable<CommunicationChannel> Channels => SerialPortChannel.GetSerialPortChannels(255);

        public string Title => $"{FenleLix.Brand.Properties.Resources.MxProtocolName} ({FenleLix.Localization.Properties.Resources.ModbusRtu})";
        public string ProtocolName => CommonMxCommunication.Properties.Resources.MxProtocol;
        public ContentControl ScanContentControl => new ScanNetworkView { DataContext = _scanNetworkViewModel };
        public ContentControl FindDeviceContentControl => new FindDeviceView { DataContext = this };
        public ContentControl CommonProtocolView => null;
        public ContentControl ReplaceCommunicationView => new FindDeviceView { DataContext = this };
        public bool IsNetworkScanAvailable => true;

        public List<Type> KnownTypes => _knownTypes.Concat(DeviceModbusConnection.KnownTypes).ToList();

        public IReadOnlyList<IDeviceConfiguration> DeviceConfigurations => new List<IDeviceConfiguration>();

        /// <summary>
        /// A null error counts as valid, because the view model starts with no error set.
        /// </summary>
        public bool CanSearchDevice => string.IsNullOrWhiteSpace(_scanNetworkViewModel.Error);

        public Task<Device> ReadConfiguration(IDeviceConfiguration configuration)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads addresses one by one from AddressStart to AddressEnd. Found devices are reported
        /// through progress as they arrive; on cancellation the devices found so far are returned.
        /// </summary>
        public async Task<List<Device>> ScanNetworkAsync(CommunicationChannel channel, string password, IProgress<ScanNetworkAsyncProgress> progress,
            CancellationToken cancellationToken)
        {
            var result = new List<Device>();
            for (var address = AddressStart; address <= AddressEnd; address++)
            {
                if (cancellationToken.IsCancellationRequested)
                    return result;

                // An address with no answer gives null (the service logs the failure).
                var device = await _readConfigurationService.ReadConfigurationAsync((byte)address, channel, CommunicationSettings, password, cancellationToken);
                if (device != null)
                {
                    result.Add(device);
                    progress?.Report(new ScanNetworkAsyncProgress(device));
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null when no device answers at Address.
        /// </summary>
        public Task<Device> FindDeviceAsync(CommunicationChannel channel, string password, CancellationToken cancellationToken)
        {
            return _readConfigurationService.ReadConfigurationAsync((byte)Address, channel, CommunicationSettings, password, cancellationToken);
        }

        /// <summary>
        /// Builds a communication at Address on the channel's port. It keeps the services of the
        /// old communication or of the offline placeholder.
        /// </summary>
        public IDeviceCommunication UpdateCommunication(IDeviceCommunication communication, CommunicationChannel channel)
        {
            var port = ((SerialPortChannel)channel).PortName;
            switch (communication)
            {
                case MxDeviceCommunication mxDeviceCommunication:
                    return new MxRsDeviceCommunication(mxDeviceCommunication.CommunicationServices, Address.ToString(), CommunicationSettings.BaudRate,
                        CommunicationSettings.Parity, CommunicationSettings.DataBits, CommunicationSettings.StopBits, port);
                case DeviceOfflineCommunication deviceOfflineCommunication:
                    return new MxRsDeviceCommunication(deviceOfflineCommunication.PossibleDeviceServices, Address.ToString(), CommunicationSettings.BaudRate,
                        CommunicationSettings.Parity, CommunicationSettings.DataBits, CommunicationSettings.StopBits, port);
                default:
                    throw new ArgumentException($"Communication type {communication.GetType()} not supported");
            }
        }

        /// <summary>
        /// The channel whose port the communication uses, or null.
        /// </summary>
        public CommunicationChannel GetChannel(IDeviceCommunication communication)
        {
            var port = (communication.GetCommunicationSettings() as SerialCommunicationSettings)?.Port;
            return Channels.OfType<SerialPortChannel>().FirstOrDefault(c => c.PortName == port);
        }
    }
}
