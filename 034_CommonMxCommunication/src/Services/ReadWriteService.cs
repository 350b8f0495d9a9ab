/*
 * Holds the device communication for read and write use and gives the service its name; only the
 * communication field is serialized.
 */
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Services;
using FenleLix.Localization.Properties;
using CommonMxCommunication.Communications;
using System.Runtime.Serialization;

namespace CommonMxCommunication.Services
{
    [DataContract(IsReference = true)]
    public class ReadWriteService : IReadWriteService, IDeviceService, ICommunicationRequiredService
    {
        [DataMember] private MxDeviceCommunication _mxDeviceCommunication;

        public MxDeviceCommunication Communication
        {
            get { return _mxDeviceCommunication; }
            set { _mxDeviceCommunication = value; }
        }

        public string Name { get; } = "ReadWriteService";

        public ReadWriteService(MxDeviceCommunication mxDeviceCommunication)
        {
            // Stores the communication as given, and it can be replaced later through
            // Communication.
            _mxDeviceCommunication = mxDeviceCommunication;
        }
    }
}
