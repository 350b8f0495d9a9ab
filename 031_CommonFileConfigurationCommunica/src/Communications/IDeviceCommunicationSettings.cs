/*
 * Declares device connection settings as anything exposing a read-only string Address.
 */
namespace CommonFileConfigurationCommunication.Communications
{
    public interface IDeviceCommunicationSettings
    {
        string Address { get; }
    }
}
