/*
 * Builds a DeviceModel from a configurer message: the device section goes to the first device
 * resolver of its protocol, and its DeviceConnection section to the first connection resolver of
 * its connection type. Without a matching connection resolver the model keeps its default
 * settings.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Services.Connections.MessageResolvers;
using GraphicsUtility.Services.Exceptions;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Services.Device;

public class DeviceService(
    IEnumerable<IDeviceMessageResolver> deviceMessageResolvers,
    IEnumerable<IDeviceConnectionMessageResolver> deviceConnectionMessageResolvers) : IDeviceService
{
    public DeviceModel GetDevice(string configurerData)
    {
        var configurerDataJObj = JObject.Parse(configurerData);
        JObject deviceJObj = configurerDataJObj.GetDeviceMessage() ?? throw new DeviceParseException(configurerDataJObj);

        var deviceResolver = deviceMessageResolvers.FirstOrDefault(r => r.CanResolve(deviceJObj))
                             ?? throw new DeviceParseException(deviceJObj);
        var deviceModel = deviceResolver.ResolveDevice(deviceJObj);

        var connectionResolver = deviceConnectionMessageResolvers.FirstOrDefault(r => r.CanResolve(deviceJObj));
        if (connectionResolver != null)
        {
            deviceModel.DeviceConnectionSettings = connectionResolver.ResolveDeviceConnectionMessage(deviceJObj);
        }

        return deviceModel;
    }
}
