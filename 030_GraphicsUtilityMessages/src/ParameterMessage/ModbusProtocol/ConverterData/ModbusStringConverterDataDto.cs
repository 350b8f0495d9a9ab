/*
 * String converter for Modbus, adding an integer Table value.
 */
namespace GraphicsUtility.Messages.ParameterMessage.ModbusProtocol.ConverterData;

public class ModbusStringConverterDataDto : ModbusConverterDataBaseDto
{
    public int Table { get; set; }
}
