/*
 * Turns a device's JSON connection message into serial connection settings, for the serial
 * connection type only.
 */
using GraphicsUtility.Messages.ParameterMessage.Connection;
using GraphicsUtility.Models.Connection;
using GraphicsUtility.Services.Connections.MessageResolvers;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.SerialConnection.Services.MessageResolvers
{
    public class SerialConnectionMessageResolver : DeviceConnectionMessageResolverBase
    {
        public SerialConnectionMessageResolver() : base(ConnectionTypeDto.Serial)
        {
        }
        
        public override DeviceConnectionSettingsBase ResolveDeviceConnectionMessage(JObject deviceMessageJObj)
        {
            // Reads the connection section through the base class as a serial DTO.
            var connectionMessage = GetConnection<SerialPortDeviceConnectionDto>(deviceMessageJObj);
            // The address goes through the constructor; the other fields are copied one to one.
            // SerialPort matters most, because the connection service keys its shared ports on it.
            return new SerialDeviceConnectionSettings(connectionMessage.Address)
            {
                Parity = connectionMessage.Parity,
                BaudRate = connectionMessage.BaudRate,
                DataBits = connectionMessage.DataBits,
                SerialPort = connectionMessage.SerialPort,
                StopBits = connectionMessage.StopBits
            };
        }
    }
}
