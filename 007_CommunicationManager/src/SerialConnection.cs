/*
 * Wraps one serial port for the pool and opens it in the constructor, with one timeout used for
 * both reads and writes. It builds the transport over that port, so the connection is open when
 * the pool hands it out. The pool counts users through UsageCount and calls Close when the last
 * one is released.
 */
using System.IO.Ports;

namespace CommunicationManager
{
    /// <summary>
    /// Открытый последовательный порт из CommunicationPool. Transport отдаётся мастерам
    /// (ModbusSerialMaster.CreateRtu, JalmenexProtocolMaster.Create); порт закрывает только пул.
    /// </summary>
    public class SerialConnection
    {
        private readonly SerialPort _serialPort;

        internal SerialConnection(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits, int timeout)
        {
            PortName = portName;
            _serialPort = new SerialPort(portName, baudRate, parity, dataBits, stopBits)
            {
                ReadTimeout = timeout,
                WriteTimeout = timeout
            };
            // If Open throws, the pool adds nothing, because the exception leaves the constructor
            // before the dictionary entry is made.
            _serialPort.Open();
            Transport = new SerialPortTransport(_serialPort);
        }

        public string PortName { get; }

        public SerialPortTransport Transport { get; }

        public bool IsOpen => _serialPort.IsOpen;

        internal int UsageCount { get; set; }

        internal void Close()
        {
            _serialPort.Dispose();
        }
    }
}
