/*
 * Assembles the named device services for one device. It starts from the protocol's baseline set:
 * read/write for both protocols, plus protocol info for Modbus. For Jalmenex it adds time and info
 * services that share one master loader. Online and conflict check services are added next, and
 * services from the configuration come last and replace any entry with the same key. Keys are
 * interface or class names taken from nameof or typeof.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalmenex.CommonConfiguration.Extensions;
using CommonFileConfigurationCommunication.Communications;
using CommonFileConfigurationCommunication.Communications.Loaders;
using Jalmenex.CommonConfiguration.Services;
using CommonFileConfigurationCommunication.Services;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.Services;
using CommonFileConfigurationCommunication.Services.ModbusRtu;
using CommonFileConfigurationCommunication.Services.JalmenexProtocol;
using CommonFileConfigurationCommunication.Services.Firmware;
using FenleLix.Localization.Properties;

namespace CommonFileConfigurationCommunication.Factories
{
    internal static class ServiceFactory
    {
        internal static IReadOnlyDictionary<string, IDeviceService> CreateServices(
            IEnumerable<BaseService> serviceses,
            string protocol,
            IEnumerable<Parameter> onlineCheckParameters,
            IEnumerable<Parameter> conflictCheckParameters,
            IEnumerable<Parameter> timeServiceParameter,
            IEnumerable<Parameter> deviceInfoParameter,
            IDeviceCommunicationSettings settings)
        {
            // Protocol services are created first; any protocol other than "Jalmenex" or "Modbus"
            // throws here.
            var baseService = new Dictionary<string, IDeviceService>(CreateProtocolBasedServices(protocol));

            switch (protocol)
            {
                case "Jalmenex":

                    // One loader, carrying the communication settings, is shared by the time
                    // service and the info service.
                    var communication = new JalmenexMasterLoader() { CommunicationSettings = settings };

                    //Timeservice
                    if (timeServiceParameter != null && timeServiceParameter.Any())
                    {
                        // Only the first time-service parameter is used; its communication must be
                        // a JalmenexParameterCommunication, which supplies hash, channel, index
                        // and converter.
                        var parameter = (JalmenexParameterCommunication)timeServiceParameter.First().CommunicationParameters;
                        var timeService = new JalmenexTimeService(communication, parameter.Hash, parameter.ChannelIndex, parameter.Index, parameter.Converter);
                        // Add throws on a duplicate key; these keys differ from the baseline
                        // IReadWriteService key.
                        baseService.Add(nameof(ITimeService), timeService);
                    }

                    //DeviceInfoService
                    if (deviceInfoParameter != null && deviceInfoParameter.Any())
                    {
                        baseService.Add(typeof(IInfoService).Name, new JalmenexInfoService(communication, deviceInfoParameter));
                    }

                    break;

                // Modbus adds nothing beyond its baseline services here.
                case "Modbus":

                    break;
            }

            // Check services are added for either protocol, but only when their parameter lists
            // are non-empty; they are keyed by class name.
            if (onlineCheckParameters != null && onlineCheckParameters.Any())
            {
                baseService.Add(nameof(OnlineCheckService), new OnlineCheckService(onlineCheckParameters));
            }
            if (conflictCheckParameters != null && conflictCheckParameters.Any())
            {
                baseService.Add(nameof(ConflictCheckService), new ConflictCheckService(conflictCheckParameters));
            }

            // serviceses must not be null. The indexer replaces existing entries rather than
            // throwing, and converted services with an empty key are skipped.
            foreach (var nextService in serviceses)
            {
                var service = ConvertServices(nextService, settings);
                if (!string.IsNullOrWhiteSpace((service.Item1)))
                {
                    baseService[service.Item1] = service.Item2;
                }
            }

            return baseService;
        }

        /// <summary>
        /// Only FirmwarePr200Service is recognised; anything else returns an empty key and is
        /// dropped by the caller. The loader receives the settings only if they are serial-port
        /// settings, otherwise null.
        /// </summary>
        private static ValueTuple<string, IDeviceService> ConvertServices(BaseService service, IDeviceCommunicationSettings settings)
        {
            switch (service)
            {
                case FirmwarePr200Service firmwareUpdateService:
                    {
                        var pr200Loader = new Pr200Loader(settings as SerialPortDeviceCommunicationSettings);
                        return (nameof(IFirmwareUpdateService), new CommonFileConfigurationCommunication.Services.Firmware.FirmwareLocalUpdateService(firmwareUpdateService.FirmwareInfoFileName, pr200Loader));
                    }
                default:
                    return (string.Empty, null);

            }
        }

        /// <summary>
        /// Returns a new dictionary on each call; the protocol match is case-sensitive, and any
        /// other protocol throws ArgumentOutOfRangeException.
        /// </summary>
        private static Dictionary<string, IDeviceService> CreateProtocolBasedServices(string protocol)
        {
            switch (protocol)
            {
                case "Modbus":
                    return new Dictionary<string, IDeviceService>()
                    {
                        { typeof(IProtocolInfoService).Name, new ModbusProtocolInfo(Resources.ModbusRtu) },
                        { typeof(IReadWriteService).Name, new ReadWriteService() }
                    };

                case "Jalmenex":
                    return new Dictionary<string, IDeviceService>()
                    {
                        { typeof(IReadWriteService).Name, new ReadWriteService() }
                    };

                default:
                    throw new ArgumentOutOfRangeException(protocol);
            }
        }
    }
}
