/*
 * Chooses the configuration container strategy from the protocol version text. "3" and "4" share
 * one strategy, and any other string, null included, throws VersionException with the localized
 * unsupported-version message.
 */
using CommonMxCommunication.Exceptions;
using CommonMxCommunication.Interfaces.Auxiliary;
using CommonMxCommunication.Strategies.Auxiliary;
using FenleLix.Localization.Properties;

namespace CommonMxCommunication.Factories.Auxiliary
{
    public static class ConfigurationContainerFactory
    {
        public static IConfigurationContainerStrategy GetConfigurationContainer(string version)
        {
            switch (version)
            {
                case "3":
                case "4":
                    return new ConfigurationContainerVersion1();
                default:
                    throw new VersionException(Resources.ConfigurationProtocol_DeviceVersionNotSupportedError);
            }
        }
    }
}
