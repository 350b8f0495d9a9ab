/*
 * Picks the parsing strategy for each area of a storage container (header, property, descriptor,
 * node and string) from the container format version. Only version 1 is recognised. For version 1
 * every method returns a newly built version-1 strategy, and for any other number it throws
 * VersionException carrying the localized unsupported-version message. The storage container
 * reader factory calls all five with the same version.
 */
using CommonMxCommunication.Exceptions;
using CommonMxCommunication.Interfaces;
using CommonMxCommunication.Interfaces.Auxiliary;
using CommonMxCommunication.Strategies;
using CommonMxCommunication.Strategies.Auxiliary;
using FenleLix.Localization.Properties;

namespace CommonMxCommunication.Factories.Auxiliary
{
    public static class ContainerAreaFactory
    {
        /// <summary>
        /// Each call constructs a new strategy, so separate readers never share strategy instances
        /// obtained from here.
        /// </summary>
        public static IContainerHeaderStrategy GetContainerHeader(int storageContainerVersion)
        {
            switch (storageContainerVersion)
            {
                case 1:
                    return new ContainerHeaderVersion1();
                default:
                    throw new VersionException(Resources.ConfigurationProtocol_DeviceVersionNotSupportedError);
            }
        }

        public static IContainerPropertyStrategy GetContainerProperty(int storageContainerVersion)
        {
            switch (storageContainerVersion)
            {
                case 1:
                    return new ContainerPropertyVersion1();
                default:
                    throw new VersionException(Resources.ConfigurationProtocol_DeviceVersionNotSupportedError);
            }
        }

        public static IContainerDescriptorStrategy GetContainerDescriptor(int storageContainerVersion)
        {
            switch (storageContainerVersion)
            {
                case 1:
                    return new ContainerDescriptorVersion1();
                default:
                    throw new VersionException(Resources.ConfigurationProtocol_DeviceVersionNotSupportedError);
            }
        }

        /// <summary>
        /// The node analyst comes from the caller and is passed unchanged into the node strategy.
        /// The reader factory picks it by protocol version before making this call.
        /// </summary>
        public static IContainerNodeStrategy GetContainerNode(int storageContainerVersion, IContainerNodeAnalystStrategy nodeAnalyst)
        {
            switch (storageContainerVersion)
            {
                case 1:
                    return new ContainerNodeVersion1(nodeAnalyst);
                default:
                    throw new VersionException(Resources.ConfigurationProtocol_DeviceVersionNotSupportedError);
            }
        }

        public static IContainerStringStrategy GetContainerString(int storageContainerVersion, int protocolVersion)
        {
            switch (storageContainerVersion)
            {
                case 1:
                    return new ContainerStringVersion1();
                default:
                    throw new VersionException(Resources.ConfigurationProtocol_DeviceVersionNotSupportedError);
            }
        }
    }
}
