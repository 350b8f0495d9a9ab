/*
 * Message carrying a full device for a connection update; the property is typed as an abstract
 * base and starts as an autodetect instance.
 */
using GraphicsUtility.Messages.ParameterMessage.AutodetectProtocol;
using GraphicsUtility.Messages.ParameterMessage.Common;

namespace GraphicsUtility.Messages.Device;

public class UpdateDeviceConnectionMessageDto : ConfigurerMessageBaseDto
{
    public DeviceDto DeviceMessage { get; set; } = new AutodetectDeviceDto();
}
