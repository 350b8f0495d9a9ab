/*
 * Stand-in device: Modbus RTU slave on a serial port (or one end of a socat pty pair). A request
 * frame is the shortest run of received bytes whose last two bytes are its CRC; frames for another
 * slave address get no reply, and bytes that form no frame are dropped after a pause.
 */
using System.IO.Ports;
using Modbus.Utility;

namespace ModbusDevice;

public sealed class RtuServer : IDisposable
{
    private readonly SerialPort _port;
    private readonly ModbusSlave _slave;
    private readonly Thread _thread;
    private volatile bool _stop;

    public RtuServer(ModbusSlave slave, string portName, int baudRate)
    {
        _slave = slave;
        _port = new SerialPort(portName, baudRate, Parity.None, 8, StopBits.One) { ReadTimeout = 100 };
        _port.Open();
        _thread = new Thread(Loop) { IsBackground = true };
        _thread.Start();
    }

    private void Loop()
    {
        var buffer = new List<byte>();
        var chunk = new byte[256];
        while (!_stop)
        {
            int n;
            try
            {
                n = _port.Read(chunk, 0, chunk.Length);
            }
            catch (TimeoutException)
            {
                buffer.Clear();
                continue;
            }
            catch (Exception)
            {
                if (_stop) return;
                Thread.Sleep(50);
                continue;
            }

            buffer.AddRange(chunk.Take(n));
            while (TryTakeFrame(buffer, out var frame))
            {
                if (frame[0] != _slave.SlaveAddress)
                {
                    continue;
                }

                byte[] reply = [frame[0], .. _slave.Process(frame[1..^2])];
                reply = [.. reply, .. ModbusUtility.CalculateCrc(reply)];
                _port.Write(reply, 0, reply.Length);
            }
        }
    }

    private static bool TryTakeFrame(List<byte> buffer, out byte[] frame)
    {
        var bytes = buffer.ToArray();
        for (var length = 4; length <= bytes.Length; length++)
        {
            var crc = ModbusUtility.CalculateCrc(bytes, 0, length - 2);
            if (crc[0] == bytes[length - 2] && crc[1] == bytes[length - 1])
            {
                frame = bytes[..length];
                buffer.RemoveRange(0, length);
                return true;
            }
        }

        frame = [];
        return false;
    }

    public void Dispose()
    {
        _stop = true;
        _thread.Join(1000);
        _port.Dispose();
    }
}
