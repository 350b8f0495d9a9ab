/*
 * Holds one TCP client for the pool and starts connecting as soon as it is constructed. The pool
 * awaits Connecting before handing the connection out, and releases it if that task fails. The
 * same timeout bounds the connect attempt and each send and receive.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace CommunicationManager
{
    /// <summary>
    /// Открытое TCP-соединение из CommunicationPool. Transport отдаётся ModbusIpMaster.CreateIp;
    /// сокет закрывает только пул.
    /// </summary>
    public class TcpConnection
    {
        internal TcpConnection(IPEndPoint endPoint, int timeout)
        {
            EndPoint = endPoint;
            Transport = new TcpClient(endPoint.AddressFamily)
            {
                ReceiveTimeout = timeout,
                SendTimeout = timeout
            };
            // The task is started but not awaited, so all callers for this endpoint await the same
            // attempt.
            Connecting = ConnectAsync(timeout);
        }

        public IPEndPoint EndPoint { get; }

        public TcpClient Transport { get; }

        public bool IsConnected => Transport.Connected;

        internal Task Connecting { get; }

        internal int UsageCount { get; set; }

        /// <summary>
        /// Подключение не дольше таймаута из настроек; по истечении — TimeoutException.
        /// </summary>
        private async Task ConnectAsync(int timeout)
        {
            var connect = Transport.ConnectAsync(EndPoint.Address, EndPoint.Port);
            // The connect races a delay. If the delay finishes first, the client is disposed and a
            // TimeoutException is thrown; with a timeout of 3000, a host that does not answer
            // within 3 s fails here.
            if (await Task.WhenAny(connect, Task.Delay(timeout)).ConfigureAwait(false) != connect)
            {
                Transport.Dispose();
                throw new System.TimeoutException($"{EndPoint}: no connection in {timeout} ms");
            }
            // Awaiting the finished connect again rethrows its own error, such as a refused
            // connection.
            await connect.ConfigureAwait(false);
        }

        internal void Close()
        {
            Transport.Dispose();
        }
    }
}
