/*
 * Adds AddressLengthType to the serial settings; JalmenexMasterLoader sends it with the device
 * address on every read and write, and its CommunicationSettings setter keeps only this subtype.
 */
using System.IO.Ports;
using System.Runtime.Serialization;
using OwenioNet.Types;

namespace CommonFileConfigurationCommunication.Communications
{
    [DataContract]
    public class JalmenexSerialPortDeviceCommunicationSettings : SerialPortDeviceCommunicationSettings
    {
        [DataMember]
        public AddressLengthType AddressLengthType { get; private set; }

        public JalmenexSerialPortDeviceCommunicationSettings(string address, int baudRate, Parity parity, int dataBits, 
            StopBits stopBits, string serialPort, AddressLengthType lengthType)
            :base(address, baudRate, parity, dataBits, stopBits, serialPort)
        {
            AddressLengthType = lengthType;
        }
    }
}
