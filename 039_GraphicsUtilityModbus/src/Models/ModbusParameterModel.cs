/*
 * Parameter model extended with the Modbus settings needed to read and decode a value: address,
 * byte and word order flags, read command, length and converter data.
 */
using GraphicsUtility.Modbus.Models.ConverterData;
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.Modbus.Models;

public class ModbusParameterModel : ParameterModel
{
    /// <summary>
    /// Defaults to base data with no type and length 0, so typed lookups of enum or string data
    /// throw until real data is set.
    /// </summary>
    public ModbusConverterDataBase ModbusConverterData { get; init; } 
        = new(string.Empty, 0);
    
    public ModbusParameterModel(Guid id, string name, ElementType type, string fullName) 
        : base(id, name, type, fullName)
    {
    }

    public ushort? ModbusAddress { get; init; }

    public bool IsLittleEndian { get; init; }

    public bool IsLittleEndianWords { get; init; }

    public ModbusReadCommand ModbusReadCommand { get; init; }

    public ushort DataLength { get; init; }
}
