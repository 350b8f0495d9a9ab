using CommonMxCommunication.Factories.Auxiliary;
using CommonMxCommunication.Interfaces;
using CommonMxCommunication.Strategies;

namespace CommonMxCommunication.Factories
{
    /// <summary>
    /// Program reader for a protocol version; the container strategies throw VersionException for
    /// versions they do not know.
    /// </summary>
    public static class DeviceProgramReaderFactory
    {
        public static IDeviceProgramReaderStrategy GetDevicProgramReader(string version)
        {
            return new DeviceReaderVersion1(ContainerFactory.GetOffsetContainers(version),
                ConfigurationContainerFactory.GetConfigurationContainer(version));
        }
    }
}
