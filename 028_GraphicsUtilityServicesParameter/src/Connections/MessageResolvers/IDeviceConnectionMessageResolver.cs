/*
 * Turns the DeviceConnection section of a JSON device message into connection settings of one
 * connection type.
 */
using GraphicsUtility.Models.Connection;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Services.Connections.MessageResolvers;

public interface IDeviceConnectionMessageResolver
{
    bool CanResolve(JObject deviceMessageJObj);
    DeviceConnectionSettingsBase ResolveDeviceConnectionMessage(JObject deviceMessageJObj);
}
