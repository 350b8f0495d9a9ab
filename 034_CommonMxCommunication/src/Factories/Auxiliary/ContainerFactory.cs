/*
 * Maps the protocol version string to the offset container strategy. "3" and "4" get the same
 * implementation, and any other value, null included, throws VersionException with the localized
 * unsupported-version message.
 */
using CommonMxCommunication.Exceptions;
using CommonMxCommunication.Interfaces.Auxiliary;
using CommonMxCommunication.Strategies.Auxiliary;
using FenleLix.Localization.Properties;

namespace CommonMxCommunication.Factories.Auxiliary
{
    public static class ContainerFactory
    {
        public static IContainerStrategy GetOffsetContainers(string version)
        {
            switch (version)
            {
                case "3":
                case "4":
                    return new ContainerVersion1();
                default:
                   throw new VersionException(Resources.ConfigurationProtocol_DeviceVersionNotSupportedError);
            }
        }
    }
}
