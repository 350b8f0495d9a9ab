/*
 * Adapts the shared SerialPort to the Modbus IStreamResource interface by passing reads, writes,
 * buffer discards and timeouts straight through to the port. Setting a timeout here changes the
 * port itself, so the new value applies to every master that shares that connection.
 */
using System.IO.Ports;
using Modbus.IO;

namespace CommunicationManager
{
    /// <summary>
    /// Поток Modbus поверх общего порта. Dispose мастера не закрывает порт: порт закрывает пул
    /// при последнем освобождении соединения.
    /// </summary>
    public class SerialPortTransport : IStreamResource
    {
        private readonly SerialPort _serialPort;

        internal SerialPortTransport(SerialPort serialPort)
        {
            _serialPort = serialPort;
        }

        public int InfiniteTimeout => SerialPort.InfiniteTimeout;

        public int ReadTimeout
        {
            get => _serialPort.ReadTimeout;
            set => _serialPort.ReadTimeout = value;
        }

        public int WriteTimeout
        {
            get => _serialPort.WriteTimeout;
            set => _serialPort.WriteTimeout = value;
        }

        public void DiscardInBuffer()
        {
            _serialPort.DiscardInBuffer();
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return _serialPort.Read(buffer, offset, count);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            _serialPort.Write(buffer, offset, count);
        }

        /// <summary>
        /// Empty, so disposing a master leaves the shared port open for the other users of the
        /// connection; the port is closed only by SerialConnection.Close.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
