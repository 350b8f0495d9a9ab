/*
 * Builds a JalmenexDeviceModel from a device JSON message: the base class turns the JObject into a
 * JalmenexDeviceDto, and its address and address width are copied onto the model.
 */
using GraphicsUtility.Jalmenex.Models;
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol;
using GraphicsUtility.Services.Device;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Jalmenex.Services.MessageResolvers;

public class JalmenexDeviceMessageResolver() : DeviceMessageResolverBase(DeviceProtocolDto.Jalmenex)
{
    public override JalmenexDeviceModel ResolveDevice(JObject deviceMessageJObj)
    {
        var deviceMessage = GetDeviceMessage<JalmenexDeviceDto>(deviceMessageJObj);

        // The two address-width enums have the same members in the same order.
        return new JalmenexDeviceModel(deviceMessage.Id, deviceMessage.DeviceName, deviceMessage.UserDeviceName)
               {
                   Address = deviceMessage.Address,
                   AddressLengthType = (AddressLengthType)deviceMessage.AddressLengthType
               };
    }
}
