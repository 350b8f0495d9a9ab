/*
 * Turns an UpdateDeviceConnection message (UpdateDeviceConnectionMessageDto) into an
 * UpdateDeviceConnectionMesssage carrying the device built from its DeviceMessage section.
 */
using GraphicsUtility.Messages;
using GraphicsUtility.Models;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Services.Device;

namespace GraphicsUtility.ConfigurerIntegration.Services.Resolvers;

public class UpdateDeviceConnectionMessageResolver(IDeviceService deviceService)
    : ConfigurerMessageResolverBase(ConfigurerMessageTypeDto.UpdateDeviceConnection)
{
    public override ConfigurerMessageBase GetMessage(string data)
    {
        return new UpdateDeviceConnectionMesssage(deviceService.GetDevice(data));
    }
}
