/*
 * Serial link settings stored through DataContract: a port, a baud rate, data bits, and Parity and
 * StopBits from System.IO.Ports. A title and a device address are also kept.
 */
using System.IO.Ports;
using System.Runtime.Serialization;

namespace Configurer.CommonObjects.CommunicationClasses
{
    [DataContract]
    public class SerialCommunicationSettings : ICommunicationSettings
    {
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string Address { get; set; }
        [DataMember]
        public int BaudRate { get; set; }
        [DataMember]
        public int DataBits { get; set; }
        [DataMember]
        public Parity Parity { get; set; }
        [DataMember]
        public StopBits StopBits { get; set; }
        [DataMember]
        public string Port { get; set; }
    }
}
