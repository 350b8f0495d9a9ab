/*
 * TCP link settings stored through DataContract, holding only the IP address.
 */
using System.Runtime.Serialization;

namespace Configurer.CommonObjects.CommunicationClasses
{
    [DataContract]
    public class TcpCommunicationSettings : ICommunicationSettings
    {
        [DataMember]
        public string IpAddress { get; set; }

    }
}
