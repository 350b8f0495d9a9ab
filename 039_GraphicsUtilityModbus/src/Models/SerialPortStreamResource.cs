/*
 * Adapts a SerialPort to NModbus4's IStreamResource so a serial link can carry Modbus
 * transactions. Timeouts, reads, writes and buffer discarding go straight to the port.
 */
using System.IO.Ports;
using Modbus.IO;

namespace GraphicsUtility.Modbus.Models;

internal class SerialPortStreamResource : IStreamResource
{
    private readonly SerialPort serialPort;

    internal SerialPortStreamResource(SerialPort serialPort)
    {
        this.serialPort = serialPort;
    }

    /// <summary>
    /// Reported to NModbus4 as its infinite-timeout value; it is a fixed constant, not read from
    /// the port.
    /// </summary>
    public int InfiniteTimeout => 0;

    public int ReadTimeout
    {
        get => serialPort.ReadTimeout;
        set => serialPort.ReadTimeout = value;
    }

    public int WriteTimeout
    {
        get => serialPort.WriteTimeout;
        set => serialPort.WriteTimeout = value;
    }

    public void DiscardInBuffer()
    {
        serialPort.DiscardInBuffer();
    }

    /// <summary>
    /// Disposing the resource disposes the port, so the port is owned here and cannot be used
    /// afterwards.
    /// </summary>
    public void Dispose()
    {
        serialPort.Dispose();
    }

    public int Read(byte[] buffer, int offset, int count)
    {
        // Returns the number of bytes actually read, which may be fewer than count; SerialPort
        // throws TimeoutException if nothing arrives within ReadTimeout.
        return serialPort.Read(buffer, offset, count);
    }

    public void Write(byte[] buffer, int offset, int count)
    {
        serialPort.Write(buffer, offset, count);
    }
}
