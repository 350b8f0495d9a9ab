/*
 * Enum conversion settings that add a table mapping raw numeric values to their labels, kept as
 * the dictionary passed in.
 */
namespace GraphicsUtility.Modbus.Models.ConverterData;

public class ModbusEnumConverterData : ModbusConverterDataBase
{
    public Dictionary<long, string> PossibleValues { get; }

    public ModbusEnumConverterData(string valType, int dataLength, Dictionary<long, string> possibleValues) 
        : base(valType, dataLength)
    {
        PossibleValues = possibleValues;
    }
}
