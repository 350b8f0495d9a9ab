/*
 * Fixed-point converter for Modbus, adding a point position.
 */
namespace GraphicsUtility.Messages.ParameterMessage.ModbusProtocol.ConverterData;

public class ModbusFixPointConverterDataDto : ModbusConverterDataBaseDto
{
    public int PointPosition { get; set; }
}
