/*
 * Stand-in device: Modbus TCP server on 127.0.0.1. Each request (MBAP header + PDU) for the
 * device's unit id gets its reply with the same transaction id; requests for another unit id get
 * no reply (nothing answers there).
 */
using System.Net;
using System.Net.Sockets;

namespace ModbusDevice;

public sealed class TcpServer : IDisposable
{
    private readonly TcpListener _listener;
    private readonly ModbusSlave _slave;
    private readonly CancellationTokenSource _stop = new();

    public TcpServer(ModbusSlave slave, int port)
    {
        _slave = slave;
        _listener = new TcpListener(IPAddress.Loopback, port);
        _listener.Start();
        Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
        _ = AcceptLoop();
    }

    public int Port { get; }

    private async Task AcceptLoop()
    {
        while (!_stop.IsCancellationRequested)
        {
            TcpClient client;
            try
            {
                client = await _listener.AcceptTcpClientAsync(_stop.Token);
            }
            catch (Exception)
            {
                return;
            }

            _ = Serve(client);
        }
    }

    private async Task Serve(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            try
            {
                while (!_stop.IsCancellationRequested)
                {
                    var header = new byte[7];
                    await stream.ReadExactlyAsync(header, _stop.Token);
                    var pdu = new byte[((header[4] << 8) | header[5]) - 1];
                    await stream.ReadExactlyAsync(pdu, _stop.Token);
                    if (header[6] != _slave.SlaveAddress)
                    {
                        continue;
                    }

                    var reply = _slave.Process(pdu);
                    var length = reply.Length + 1;
                    byte[] frame = [header[0], header[1], 0, 0, (byte)(length >> 8), (byte)length, header[6], .. reply];
                    await stream.WriteAsync(frame, _stop.Token);
                }
            }
            catch (Exception)
            {
                // The client closed the connection or the server stops.
            }
        }
    }

    public void Dispose()
    {
        _stop.Cancel();
        _listener.Stop();
    }
}
