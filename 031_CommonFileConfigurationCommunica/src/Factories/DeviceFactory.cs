using System.Collections.Generic;
using CommonFileConfigurationCommunication.Communications;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.ProjectClasses;
using Jalmenex.CommonConfiguration;

namespace CommonFileConfigurationCommunication.Factories
{
    /// <summary>
    /// Builds a configurer device from a configuration file's contents: the parameter tree, the
    /// services and the protocol's device communication.
    /// </summary>
    public static class DeviceFactory
    {
        /// <summary>
        /// Online device on the given serial settings. Nodes that fail to build are left out and
        /// reported in additionalStatuses; the category becomes the communication's additional info.
        /// </summary>
        public static Device CreateDevice(DeviceConfiguration configuration, IDeviceCommunicationSettings settings,
            List<AdditionalStatus> additionalStatuses, string category = "")
        {
            var tree = new TreeFactory(configuration.Nodes, additionalStatuses);
            var services = CreateServices(configuration, tree, settings);
            var additionalInfo = category ?? string.Empty;
            var serialSettings = (SerialPortDeviceCommunicationSettings) settings;

            IDeviceCommunication communication = configuration.Protocol == "Modbus"
                ? new DeviceModbusSerialCommunication(byte.Parse(serialSettings.Address), configuration.Version, additionalInfo,
                    serialSettings.BaudRate, serialSettings.Parity, serialSettings.DataBits, serialSettings.StopBits,
                    serialSettings.SerialPort, services)
                : new DeviceJalmenexCommunication((JalmenexSerialPortDeviceCommunicationSettings) serialSettings,
                    configuration.Version, additionalInfo, services);

            return new Device(tree.Root, communication, configuration.Name, additionalStatuses);
        }

        /// <summary>
        /// Offline device (not connected): its services wait for settings until the device is
        /// given a channel.
        /// </summary>
        public static Device CreateDevice(DeviceConfiguration configuration, string title)
        {
            var additionalStatuses = new List<AdditionalStatus>();
            var tree = new TreeFactory(configuration.Nodes, additionalStatuses);
            var services = CreateServices(configuration, tree, null);
            var communication = new DeviceOfflineCommunication(services, title, configuration.Version);

            return new Device(tree.Root, communication, configuration.Name, additionalStatuses);
        }

        private static IReadOnlyDictionary<string, IDeviceService> CreateServices(DeviceConfiguration configuration,
            TreeFactory tree, IDeviceCommunicationSettings settings)
        {
            return ServiceFactory.CreateServices(configuration.Services, configuration.Protocol, tree.OnlineCheckParameters,
                tree.ConflictCheckParameters, tree.TimeServiceParameters, tree.DeviceInfoParameters, settings);
        }
    }
}
