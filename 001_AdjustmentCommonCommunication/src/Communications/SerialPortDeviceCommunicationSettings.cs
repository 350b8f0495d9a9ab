/*
 * Holds the serial-line settings and device address for a serial connection. The constructor sets
 * each value once, and every property is read-only after that.
 */
using System.IO.Ports;
using CalibrationUtilityTool.CommonObject.Communication;

namespace Adjustment.CommonCommunication.Communications
{
    /// <summary>
    /// Параметры последовательной линии и Modbus-адрес прибора (as text).
    /// </summary>
    public class SerialPortDeviceCommunicationSettings : IDeviceCommunicationSettings
    {
        public SerialPortDeviceCommunicationSettings(string address, int baudRate, Parity parity, int dataBits,
            StopBits stopBits, string serialPort)
        {
            Address = address;
            BaudRate = baudRate;
            Parity = parity;
            DataBits = dataBits;
            StopBits = stopBits;
            SerialPort = serialPort;
        }

        /// <summary>
        /// Address is kept as the text passed in, with no parsing. Like the other values, it is
        /// stored without any checks.
        /// </summary>
        public string Address { get; }

        public int BaudRate { get; }

        public Parity Parity { get; }

        public int DataBits { get; }

        public StopBits StopBits { get; }

        public string SerialPort { get; }
    }
}
