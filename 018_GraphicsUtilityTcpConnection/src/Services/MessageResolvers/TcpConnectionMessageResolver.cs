/*
 * Converts a JSON device message describing a TCP connection into TCP connection settings, passing
 * the address to the settings constructor and copying the port into the Port property.
 */
using GraphicsUtility.Messages.ParameterMessage.Connection;
using GraphicsUtility.Models.Connection;
using GraphicsUtility.Services.Connections.MessageResolvers;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.TcpConnection.Services.MessageResolvers
{
    public class TcpConnectionMessageResolver : DeviceConnectionMessageResolverBase
    {
        /// <summary>
        /// Passes ConnectionTypeDto.Tcp to the base class, which ties this resolver to TCP
        /// connections.
        /// </summary>
        public TcpConnectionMessageResolver() : base(ConnectionTypeDto.Tcp)
        {
        }

        public override DeviceConnectionSettingsBase ResolveDeviceConnectionMessage(JObject deviceMessageJObj)
        {
            var connection = GetConnection<TcpDeviceConnectionDto>(deviceMessageJObj);
            var tcpDeviceConnectionSettings = new TcpDeviceConnectionSettings(connection.Address)
            {
                Port = connection.Port
            };

            return tcpDeviceConnectionSettings;
        }
    }
}
