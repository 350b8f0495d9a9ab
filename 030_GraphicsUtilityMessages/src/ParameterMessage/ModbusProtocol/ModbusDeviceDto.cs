/*
 * Modbus device, adding a one-byte Modbus address to the common device fields.
 */
using GraphicsUtility.Messages.ParameterMessage.Common;

namespace GraphicsUtility.Messages.ParameterMessage.ModbusProtocol;

public class ModbusDeviceDto : DeviceDto
{
    public byte ModbusAddress { get; set; }
}
