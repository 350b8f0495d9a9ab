/*
 * String conversion settings whose Table serves as the code page number for Encoding.GetEncoding.
 */
namespace GraphicsUtility.Modbus.Models.ConverterData;

public class ModbusStringConverterData : ModbusConverterDataBase
{
    public int Table { get; }
    public ModbusStringConverterData(string valType, int dataLength, int table) 
        : base(valType, dataLength)
    {
        Table = table;
    }
}
