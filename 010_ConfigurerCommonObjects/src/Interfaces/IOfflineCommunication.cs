using Configurer.CommonObjects.CommunicationClasses;

namespace Configurer.CommonObjects.Interfaces
{
    /// <summary>
    /// The offline pseudo-protocol: builds devices from the configurations of the other protocols.
    /// </summary>
    public interface IOfflineCommunication : ICommunication
    {
    }
}
