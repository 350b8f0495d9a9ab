/*
 * Autodetect device, adding a one-byte Modbus address.
 */
using GraphicsUtility.Messages.ParameterMessage.Common;

namespace GraphicsUtility.Messages.ParameterMessage.AutodetectProtocol;

public class AutodetectDeviceDto : DeviceDto
{
    public byte ModbusAddress { get; set; }
}
