/*
 * Finds Modbus TCP devices for the host application and supplies adapter defaults for DHCP setup.
 * Ethernet and Wi-Fi adapters are offered as channels, and one device can be read at a typed
 * address or a whole address range scanned. Both searches go through ReadConfigurationFromDevice,
 * which borrows a pooled connection on port 502, reads the configuration as unit 1 and returns the
 * connection. The two view models are created once and shared by every view these properties
 * build. The addresses and errors typed there drive UpdateCommunication, CanSearchDevice and the
 * searches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using Jalmenex.Common.Tools;
using Jalmenex.Common.Tools.Extensions;
using CommonMxCommunication;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Validators;
using CommunicationManager;
using Configurer.CommonObjects;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.ProjectClasses;
using Device = Configurer.CommonObjects.ProjectClasses.Device;
using Configurer.CommonObjects.Interfaces;
using Modbus.Device;
using MxCommunicationTcp.Properties;
using MxCommunicationTcp.ViewModels;
using MxCommunicationTcp.Views;
using Jalmenex.Common.Tools.Logging;

namespace MxCommunicationTcp
{
    /// <summary>
    /// Общий класс TCP подключения MODbus.
    /// </summary>
    [Export(typeof(ICommunication))]
    public class MainCommunication : IDhcpConfigurableCommunication, ICommunication
    {

        #region ICommunication
        public const int TcpTimeout = 150;
        /// <summary>
        /// Milliseconds ScanNetworkAsync waits for one address (20 seconds) before it ends the
        /// whole scan.
        /// </summary>
        private const int AwaitTimeout = 20000;
        private readonly List<Type> _knownTypes = new List<Type>
        {
            typeof(MxTcpDeviceCommunication),
            typeof(ParameterCommunication),
            typeof(StringValidator),
        };

        /// <summary>
        /// Single-device address and input error, shared by the find and replace views and read by
        /// FindDeviceAsync and UpdateCommunication.
        /// </summary>
        private readonly FindDeviceViewModel _findDeviceViewModel;
        /// <summary>
        /// Scan range start, end and input error, read by ScanNetworkAsync and CanSearchDevice.
        /// </summary>
        private readonly ScanNetworkViewModel _scanNetworkViewModel;

        public IEnumerable<CommunicationChannel> Channels
        {
            // Rebuilt on each read from the adapters present at that moment. The label is the
            // adapter type, plus the DNS suffix in parentheses when one is set, e.g. "Ethernet
            // (lan)". The channel id is the adapter Id, which the GetDefault methods match on.
            get
            {
                var channels = new List<CommunicationChannel>();
                foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet || 
                        networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                    {
                        string dnsSuffix = networkInterface.GetIPProperties().DnsSuffix;
                        channels.Add(string.IsNullOrEmpty(dnsSuffix)
                            ? new CommunicationChannel(networkInterface.NetworkInterfaceType.ToString(), networkInterface.Id, 1)
                            : new CommunicationChannel($"{networkInterface.NetworkInterfaceType} ({networkInterface.GetIPProperties().DnsSuffix})", networkInterface.Id, 1));
                    }
                }

                // Distinct drops channels that are equal under CommunicationChannel's own
                // equality.
                return channels.Distinct();
            }
        }

        public string Title => FenleLix.Brand.Properties.Resources.MxProtocolName;
        public string ProtocolName => CommonMxCommunication.Properties.Resources.MxProtocol;
        /// <summary>
        /// Each read builds a new view, but all of them bind to the same view model, so typed
        /// values survive reopening.
        /// </summary>
        public ContentControl ScanContentControl => new ScanNetworkView {DataContext = _scanNetworkViewModel};
        public ContentControl FindDeviceContentControl => new FindDeviceView {DataContext = _findDeviceViewModel};
        public ContentControl CommonProtocolView => null;
        public ContentControl ReplaceCommunicationView => new FindDeviceView { DataContext = _findDeviceViewModel };
        public bool IsNetworkScanAvailable => true;

        public List<Type> KnownTypes
        {
            get
            {
                return _knownTypes.Concat(DeviceModbusConnection.KnownTypes).ToList();
            }
        }

        public IReadOnlyList<IDeviceConfiguration> DeviceConfigurations => new List<IDeviceConfiguration>();

        public Task<Device> ReadConfiguration(IDeviceConfiguration configuration)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Rebuilds the communication as a TCP one at the address currently typed in the
        /// find-device view, keeping its services; channel is not used. The first case also matches
        /// existing MxTcpDeviceCommunication objects, so these are recreated with the new address.
        /// </summary>
        public IDeviceCommunication UpdateCommunication(IDeviceCommunication communication, CommunicationChannel channel)
        {
            switch(communication)
            { 
                case MxDeviceCommunication mxDeviceCommunication:
                    return new MxTcpDeviceCommunication(_findDeviceViewModel.IpAddressString, mxDeviceCommunication.CommunicationServices);            
                case DeviceOfflineCommunication deviceOfflineCommunication:
                    return new MxTcpDeviceCommunication(_findDeviceViewModel.IpAddressString, deviceOfflineCommunication.PossibleDeviceServices);
                default:
                    throw new ArgumentException($"Communication type {communication.GetType()} not supported");
            }
        }

        public CommunicationChannel GetChannel(IDeviceCommunication communication)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Searching is allowed only while neither view model reports an error, so an invalid
        /// address in either view blocks both searches.
        /// </summary>
        public bool CanSearchDevice => 
            string.IsNullOrWhiteSpace(_findDeviceViewModel.Error) && 
            string.IsNullOrWhiteSpace(_scanNetworkViewModel.Error);

        /// <summary>
        /// Probes the scan range one address at a time as unit 1; channel is not used. Found
        /// devices are reported through progress as they arrive, so progress must be non-null once
        /// any device answers.
        /// </summary>
        public async Task<List<Configurer.CommonObjects.ProjectClasses.Device>> ScanNetworkAsync(CommunicationChannel channel, string password, IProgress<ScanNetworkAsyncProgress> progress,
            CancellationToken cancellationToken)
        {
            var result = new List<Device>();
            var ipAddresses = IpHelper.GetIpRange(_scanNetworkViewModel.IpAddressStart, _scanNetworkViewModel.IpAddressEnd);

            foreach(var ip in ipAddresses)
            {
                // Cancellation between addresses returns the devices found so far instead of
                // throwing.
                if(cancellationToken.IsCancellationRequested)
                    return result;

                var configurationTask = ReadConfigurationFromDevice(ip, 1, password, cancellationToken);
                // Waits for the read or 20 seconds, whichever comes first. A cancelled token ends
                // the delay at once.
                await Task.WhenAny(configurationTask, Task.Delay(AwaitTimeout, cancellationToken));

                // An unfinished read, from timeout or cancellation, stops the scan here; later
                // addresses are not probed.
                if (!configurationTask.IsCompleted)
                    break;

                // A faulted read is rethrown by await and dropped below, so one failing address
                // does not end the scan.
                try
                {
                    var device = await configurationTask;
                    if (device != null)
                    {
                        result.Add(device);
                        var progressData = new ScanNetworkAsyncProgress(device);
                        progress.Report(progressData);
                    }
                }
                catch(Exception)
                {
                    
                }
            }
            return result;
        }

        public async Task<Device> FindDeviceAsync(CommunicationChannel channel, string password, CancellationToken cancellationToken)
        {
            // Uses the last address that parsed in the find-device view.
            return await ReadConfigurationFromDevice(_findDeviceViewModel.IpAddress, 1, password, cancellationToken);
        }

        #endregion

        #region JalmenexCloud

        readonly IReadOnlyList<string> _tips = new List<string>
        {
            FenleLix.Localization.Properties.Resources.ConfigurationProtocol_DHCPToolTipTitle,
            FenleLix.Localization.Properties.Resources.ConfigurationProtocol_DHCPTooltip1,
            FenleLix.Localization.Properties.Resources.ConfigurationProtocol_DHCPTooltip2,
            FenleLix.Localization.Properties.Resources.ConfigurationProtocol_DHCPTooltip3,
            FenleLix.Localization.Properties.Resources.ConfigurationProtocol_DHCPTooltip4,
            FenleLix.Localization.Properties.Resources.ConfigurationProtocol_DHCPTooltip5,
        };

        #endregion

        /// <summary>
        /// FindDeviceViewModel's constructor fills in a starting address from saved settings or the
        /// local host.
        /// </summary>
        public MainCommunication()
        {
            _findDeviceViewModel = new FindDeviceViewModel();
            _scanNetworkViewModel = new ScanNetworkViewModel();
        }

        /// <summary>
        /// Reads one device's configuration as the given unit over a fresh Modbus IP master. The
        /// reader is given a new MxTcpDeviceCommunication for the address that has no services.
        /// Exceptions are logged and rethrown unchanged. Start, finish and elapsed time are logged
        /// on success and on failure.
        /// </summary>
        private async Task<Device> ReadConfigurationFromDevice(IPAddress ip, byte slaveAddress, string password, CancellationToken cancellationToken)
        {
            const string methodName = nameof(ReadConfigurationFromDevice);
            var type = GetType();

            var stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();
            JalmenexLogging.LogMethodStartingFinished(type, methodName, "", true, "");
            try
            {
                // The pooled connection goes back in the inner finally, even when the read throws.
                var connection = await CommunicationPool.GetTcpConnection(ip, port: 502);
                try
                {
                    var master = ModbusIpMaster.CreateIp(connection.Transport);
                    // Each Modbus request on this transport is bounded by 1500 ms read and write
                    // timeouts.
                    master.Transport.ReadTimeout = master.Transport.WriteTimeout = 1500;
                    var modulesStatuses = new List<AdditionalStatus>();
                    var communication = new MxTcpDeviceCommunication(ip.ToString());

                    var deviceModbusConnection = new DeviceModbusConnection(master, slaveAddress);
                    var configuration = await deviceModbusConnection.ReadConfigurationAsync(communication, password, modulesStatuses, cancellationToken);
                    return configuration;
                }
                finally
                {
                    CommunicationPool.ReleaseConnection(connection);
                }
            }
            catch (Exception e)
            {
                JalmenexLogging.LogErrorException(type, methodName, "", e, "");
                throw;
            }
            finally
            {
                JalmenexLogging.LogMethodStartingFinished(type, methodName, "", false, "");
                stopWatch.Stop();
                JalmenexLogging.LogElapsedTime(type, methodName, stopWatch.Elapsed);
            }
        }

        public IReadOnlyList<string> Tips => _tips;

        public async Task<Device> FindDeviceAsync(IPAddress address, string password, CancellationToken cancellationToken)
        {
            // Модули сетевого ввода-вывода работают только по TCP порту 502.
            return await ReadConfigurationFromDevice(address, 1, password, cancellationToken);            
        }      

        /// <summary>
        /// Returns the first IPv4 unicast address of the adapter whose Id matches the channel.
        /// There is no fallback here: First throws InvalidOperationException if the adapter is gone
        /// or has no IPv4 address.
        /// </summary>
        public IPAddress GetDefaultIp(CommunicationChannel channel)
        {
            return NetworkInterface.GetAllNetworkInterfaces().First(inter => Equals(inter.Id, channel.Id)).GetIPProperties().UnicastAddresses.First(ua => ua.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).Address.MapToIPv4();
        }

        /// <summary>
        /// Returns the adapter's first IPv4 gateway, or IPAddress.None when none is found.
        /// </summary>
        public IPAddress GetDefaultRouter(CommunicationChannel channel)
        {
            try
            {
                return NetworkInterface.GetAllNetworkInterfaces().First(inter => Equals(inter.Id, channel.Id)).GetIPProperties().GatewayAddresses.First(ua => ua.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).Address.MapToIPv4();
            }
            catch(Exception)
            {
                return IPAddress.None;
            }
        }

        public IPAddress GetDefaultMask(CommunicationChannel channel)
        {
            try
            {
                return NetworkInterface.GetAllNetworkInterfaces().First(inter => Equals(inter.Id, channel.Id)).GetIPProperties().UnicastAddresses.First(ua => ua.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).IPv4Mask.MapToIPv4();
            }
            catch (Exception)
            {
                return IPAddress.Parse("255.255.255.0");
            }
        }

        /// <summary>
        /// Returns the adapter's first IPv4 DNS server, or IPAddress.None when none is found.
        /// </summary>
        public IPAddress GetDefaultDns(CommunicationChannel channel)
        {
            try
            {
                return NetworkInterface.GetAllNetworkInterfaces().First(inter => Equals(inter.Id, channel.Id)).GetIPProperties().DnsAddresses.First(dns => dns.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).MapToIPv4();
            }
            catch(Exception)
            {
                return IPAddress.None;
            }
        }
    }
}
