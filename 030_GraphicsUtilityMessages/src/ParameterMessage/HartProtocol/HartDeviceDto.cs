/*
 * HART device: short and long addresses, plus a shared read buffer with one slot per read command,
 * all created as new instances so none start null.
 */
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Messages.ParameterMessage.HartProtocol.SharedReadBufferMessage;

namespace GraphicsUtility.Messages.ParameterMessage.HartProtocol;

public class HartDeviceDto : DeviceDto
{
    public ShortAddressDto ShortAddress { get; set; } = new();
    public LongAddressDto LongAddress { get; set; } = new();
    public SharedReadBufferDto SharedReadBufferDto { get; set; } = new();
}
