/*
 * Turns an UpdatedDevice message (UpdatedDeviceMessageDto) into an UpdateDeviceMessage with the
 * device's id and its new names.
 */
using GraphicsUtility.Messages;
using GraphicsUtility.Messages.Device;
using GraphicsUtility.Models;
using GraphicsUtility.Models.Device;

namespace GraphicsUtility.ConfigurerIntegration.Services.Resolvers;

public class UpdatedDeviceMessageResolver() : ConfigurerMessageResolverBase(ConfigurerMessageTypeDto.UpdatedDevice)
{
    public override ConfigurerMessageBase GetMessage(string data)
    {
        var dto = GetMessageDto<UpdatedDeviceMessageDto>(data);
        return new UpdateDeviceMessage(dto.DeviceId, dto.DeviceName, dto.UserDeviceName);
    }
}
