/*
 * Holds one device's serial line parameters and address, all set once in the constructor and
 * serialized as data members.
 */
using System.IO.Ports;
using System.Runtime.Serialization;

namespace CommonFileConfigurationCommunication.Communications
{
    [DataContract]
    public class SerialPortDeviceCommunicationSettings : IDeviceCommunicationSettings
    {
        [DataMember]
        public int BaudRate { get; private set; }
        [DataMember]
        public Parity Parity { get; private set; }
        [DataMember]
        public int DataBits { get; private set; }
        [DataMember]
        public StopBits StopBits { get; private set; }
        [DataMember]
        public string SerialPort { get; private set; }
        [DataMember]
        public string Address { get; private set; }

        public System.IO.Ports.SerialPort SerialPortHandle
        {
            get
            {
                // Builds a new, unopened SerialPort on every read, so each caller owns the
                // instance it gets and must dispose it.
                return new System.IO.Ports.SerialPort(SerialPort, BaudRate, Parity, DataBits, StopBits);
            }
        }

        public SerialPortDeviceCommunicationSettings(string address, int baudRate, Parity parity, int dataBits, 
            StopBits stopBits, string serialPort)
        {
            BaudRate = baudRate;
            Parity = parity;
            DataBits = dataBits;
            StopBits = stopBits;
            SerialPort = serialPort;
            Address = address;
        }
    }
}
