/*
 * Builds a ModbusDeviceModel (ids, names, slave address) from a device message of the Modbus
 * protocol; its connection settings are filled in by the connection resolvers.
 */
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Messages.ParameterMessage.ModbusProtocol;
using GraphicsUtility.Modbus.Exceptions;
using GraphicsUtility.Modbus.Models;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Services.Device;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Modbus.Services.MessageResolvers;

public class ModbusDeviceMessageResolver() : DeviceMessageResolverBase(DeviceProtocolDto.Modbus)
{
    public override DeviceModel ResolveDevice(JObject deviceMessageJObj)
    {
        ModbusDeviceDto deviceDto;
        try
        {
            deviceDto = GetDeviceMessage<ModbusDeviceDto>(deviceMessageJObj);
        }
        catch (JsonException)
        {
            throw new ModbusDeviceParseException(deviceMessageJObj);
        }

        return new ModbusDeviceModel(deviceDto.Id, deviceDto.DeviceName, deviceDto.UserDeviceName)
        {
            ModbusAddress = deviceDto.ModbusAddress,
        };
    }
}
