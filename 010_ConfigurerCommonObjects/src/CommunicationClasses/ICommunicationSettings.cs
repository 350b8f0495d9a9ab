namespace Configurer.CommonObjects.CommunicationClasses
{
    /// <summary>
    /// Marker for the connection settings of a device (serial line, TCP endpoint, ...).
    /// </summary>
    public interface ICommunicationSettings
    {
    }
}
