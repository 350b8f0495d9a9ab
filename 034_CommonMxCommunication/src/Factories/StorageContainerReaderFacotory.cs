/*
 * Assembles the storage container reader from its part strategies; only container version 1 is
 * built. The container version selects the header, property, descriptor, node and string
 * strategies. The protocol version selects, as text, the configuration container and, as a number,
 * the node analyst, which must exist before the node strategy that receives it. Any other
 * container version throws VersionException, with the message formatted using the application
 * title.
 */
namespace CommonMxCommunication.Factories
{
    using System.Collections.Generic;
    using CommonMxCommunication.Exceptions;
    using CommonMxCommunication.Factories.Auxiliary;
    using CommonMxCommunication.Interfaces;
    using CommonMxCommunication.Strategies;
    using Configurer.CommonObjects.DeviceInfoClasses;
    using FenleLix.Localization.Properties;

    internal static class StorageContainerReaderFacotory
    {
        internal static IStorageContainerReaderStrategy GetStorageContainerReader(int version, List<AdditionalStatus> additionalStatuses, int protocolVersion)
        {
            if (version == 1)
            {
                // Protocols other than 3 and 4 throw here first. Protocol 4 passes here as "4" but
                // gets the default node analyst below, while protocol 3 gets the version-1
                // analyst.
                var containerConfiguration = ConfigurationContainerFactory.GetConfigurationContainer(protocolVersion.ToString());
                var containerHeader = ContainerAreaFactory.GetContainerHeader(version);
                var containerProperty = ContainerAreaFactory.GetContainerProperty(version);
                var containerDescriptor = ContainerAreaFactory.GetContainerDescriptor(version);
                var containerNodeAnalyst = ContainerNodeAnalystFactory.GetContainerNodeAnalyst(protocolVersion);
                var containerNode = ContainerAreaFactory.GetContainerNode(version, containerNodeAnalyst);
                var containerString = ContainerAreaFactory.GetContainerString(version, protocolVersion);
                // The additional statuses list is handed to the reader as it is.
                return new StorageContainerReaderVersion1(additionalStatuses, containerConfiguration, containerHeader, containerProperty, containerDescriptor, containerNode, containerString);
            }
            else
            {
                throw new VersionException(string.Format(Resources.ConfigurationProtocol_DeviceVersionNotSupportedError,
                    FenleLix.Brand.Properties.Resources.AppTitleMessage));
            }

        }
    }
}
