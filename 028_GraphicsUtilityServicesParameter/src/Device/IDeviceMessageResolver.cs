/*
 * Turns a JSON device message into the DeviceModel of one protocol.
 */
using GraphicsUtility.Models.Device;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Services.Device;

public interface IDeviceMessageResolver
{
    bool CanResolve(JObject deviceMessageJObj);
    DeviceModel ResolveDevice(JObject deviceMessageJObj);
}
