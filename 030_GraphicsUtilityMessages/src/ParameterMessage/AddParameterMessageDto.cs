/*
 * Message that adds a parameter together with its device; both properties are typed as abstract
 * bases and start as autodetect instances, so they may hold Modbus, HART or JALMENEX subclasses
 * instead.
 */
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Messages.ParameterMessage.AutodetectProtocol;

namespace GraphicsUtility.Messages.ParameterMessage;

public class AddParameterMessageDto : ConfigurerMessageBaseDto
{
    public DeviceDto DeviceMessage { get; set; } = new AutodetectDeviceDto();
    public ParameterDto ParameterDto { get; set; } = new AutodetectParameterDto();
}
