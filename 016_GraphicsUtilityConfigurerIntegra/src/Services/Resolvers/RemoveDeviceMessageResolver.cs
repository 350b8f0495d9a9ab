/*
 * Turns a RemoveDevice message (DeleteDeviceMessageDto) into a DeleteDevicesMessage with the ids
 * of the devices to delete.
 */
using GraphicsUtility.Messages;
using GraphicsUtility.Messages.Device;
using GraphicsUtility.Models;
using GraphicsUtility.Models.Device;

namespace GraphicsUtility.ConfigurerIntegration.Services.Resolvers;

public class RemoveDeviceMessageResolver() : ConfigurerMessageResolverBase(ConfigurerMessageTypeDto.RemoveDevice)
{
    public override ConfigurerMessageBase GetMessage(string data)
    {
        return new DeleteDevicesMessage(GetMessageDto<DeleteDeviceMessageDto>(data).DeviceIds);
    }
}
