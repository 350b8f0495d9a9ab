/*
 * Base Modbus converter data: an int length and a value type name string.
 */
namespace GraphicsUtility.Messages.ParameterMessage.ModbusProtocol.ConverterData;

public class ModbusConverterDataBaseDto
{
    public int DataLength { get; set; }
    public string ValueType { get; set; } = string.Empty;
}
