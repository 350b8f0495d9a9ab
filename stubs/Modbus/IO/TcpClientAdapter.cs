/*
 * Stand-in for NModbus4's Modbus.IO.TcpClientAdapter: a connected TcpClient as an IStreamResource.
 */
using System.Net.Sockets;

namespace Modbus.IO;

/// <summary>
/// Each member passes straight to the client's NetworkStream, fetched on every call; disposing the
/// adapter disposes the client.
/// </summary>
public class TcpClientAdapter : IStreamResource
{
    private readonly TcpClient _tcpClient;

    public TcpClientAdapter(TcpClient tcpClient)
    {
        _tcpClient = tcpClient ?? throw new ArgumentNullException(nameof(tcpClient));
    }

    internal TcpClient TcpClient => _tcpClient;

    public int InfiniteTimeout => Timeout.Infinite;

    public int ReadTimeout
    {
        get => _tcpClient.GetStream().ReadTimeout;
        set => _tcpClient.GetStream().ReadTimeout = value;
    }

    public int WriteTimeout
    {
        get => _tcpClient.GetStream().WriteTimeout;
        set => _tcpClient.GetStream().WriteTimeout = value;
    }

    public void DiscardInBuffer() => _tcpClient.GetStream().Flush();

    public int Read(byte[] buffer, int offset, int count) => _tcpClient.GetStream().Read(buffer, offset, count);

    public void Write(byte[] buffer, int offset, int count) => _tcpClient.GetStream().Write(buffer, offset, count);

    public void Dispose() => _tcpClient.Dispose();
}
