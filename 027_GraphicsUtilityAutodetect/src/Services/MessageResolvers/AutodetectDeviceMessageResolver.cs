/*
 * Builds an AutodetectDeviceModel (ids, names, Modbus address) from a device message of the
 * Autodetect protocol; its connection settings are filled in by the connection resolvers.
 */
using GraphicsUtility.Autodetect.Models;
using GraphicsUtility.Messages.ParameterMessage.AutodetectProtocol;
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Services.Device;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Autodetect.Services.MessageResolvers;

public class AutodetectDeviceMessageResolver() : DeviceMessageResolverBase(DeviceProtocolDto.Autodetect)
{
    public override DeviceModel ResolveDevice(JObject deviceMessageJObj)
    {
        var deviceDto = GetDeviceMessage<AutodetectDeviceDto>(deviceMessageJObj);

        return new AutodetectDeviceModel(deviceDto.Id, deviceDto.DeviceName, deviceDto.UserDeviceName, deviceDto.ModbusAddress);
    }
}
