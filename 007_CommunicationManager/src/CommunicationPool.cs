using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net;
using System.Threading.Tasks;

namespace CommunicationManager
{
    /// <summary>
    /// Общие соединения: на каждый последовательный порт и на каждую пару IP/порт открывается одно
    /// соединение, которое получают все устройства на нём. Каждая выдача увеличивает счётчик,
    /// каждое ReleaseConnection уменьшает; на последнем освобождении соединение закрывается.
    /// </summary>
    public static class CommunicationPool
    {
        private static readonly object Sync = new object();
        private static readonly Dictionary<string, SerialConnection> SerialConnections =
            new Dictionary<string, SerialConnection>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<IPEndPoint, TcpConnection> TcpConnections =
            new Dictionary<IPEndPoint, TcpConnection>();

        /// <summary>
        /// Открывает порт при первом запросе (с таймаутами из настроек ComConnectionTimeout) или
        /// возвращает уже открытый; параметры линии берутся у первого запроса.
        /// </summary>
        public static SerialConnection GetSerialPortConnection(string port, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            lock (Sync)
            {
                if (!SerialConnections.TryGetValue(port, out var connection))
                {
                    var timeout = new ComConnectionTimeout().Value;
                    connection = new SerialConnection(port, baudRate, parity, dataBits, stopBits, timeout);
                    SerialConnections.Add(port, connection);
                }
                connection.UsageCount++;
                return connection;
            }
        }

        /// <summary>
        /// Подключается при первом запросе (с таймаутами из настроек TcpConnectionTimeout) или
        /// возвращает уже открытое соединение; одновременные запросы ждут одного подключения.
        /// </summary>
        public static async Task<TcpConnection> GetTcpConnection(IPAddress ip, int port)
        {
            TcpConnection connection;
            var endPoint = new IPEndPoint(ip, port);
            lock (Sync)
            {
                if (!TcpConnections.TryGetValue(endPoint, out connection))
                {
                    connection = new TcpConnection(endPoint, new TcpConnectionTimeout().Value);
                    TcpConnections.Add(endPoint, connection);
                }
                connection.UsageCount++;
            }
            try
            {
                await connection.Connecting.ConfigureAwait(false);
            }
            catch
            {
                ReleaseConnection(connection);
                throw;
            }
            return connection;
        }

        public static void ReleaseConnection(SerialConnection connection)
        {
            if (connection == null)
                return;
            lock (Sync)
            {
                if (--connection.UsageCount > 0)
                    return;
                SerialConnections.Remove(connection.PortName);
            }
            connection.Close();
        }

        public static void ReleaseConnection(TcpConnection connection)
        {
            if (connection == null)
                return;
            lock (Sync)
            {
                if (--connection.UsageCount > 0)
                    return;
                TcpConnections.Remove(connection.EndPoint);
            }
            connection.Close();
        }
    }
}
