using System.Runtime.Serialization;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.Services;

namespace CommonFileConfigurationCommunication.Services
{
    /// <summary>
    /// Marks the device as readable and writable through its communication.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ReadWriteService : IReadWriteService, IDeviceService
    {
        public string Name => nameof(ReadWriteService);
    }
}
