/*
 * Immutable conversion settings shared by every parameter type: a value-type string and the data
 * length, which the converters treat as a byte count.
 */
namespace GraphicsUtility.Modbus.Models.ConverterData;

public class ModbusConverterDataBase
{
    public ModbusConverterDataBase(string valType, int dataLength)
    {
        ValueType = valType;
        DataLength = dataLength;
    }

    public string ValueType { get; }
    
    public int DataLength { get; }
    
}
