/*
 * Modbus parameter: optional register address, byte-order and word-order flags, read command,
 * length and converter data, which may hold the enum, fixed-point or string subclass. The ushort
 * DataLength here and the int DataLength in the converter data are separate, and nothing here
 * keeps them equal.
 */
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Messages.ParameterMessage.ModbusProtocol.ConverterData;

namespace GraphicsUtility.Messages.ParameterMessage.ModbusProtocol;

public class ModbusParameterDto : ParameterDto
{
    public ushort? ModbusAddress { get; set; }
    public bool IsLittleEndian { get; set; }
    public bool IsLittleEndianWords { get; set; }
    public ModbusReadCommandDto ModbusReadCommand { get; set; }
    public ushort DataLength {get;set;}
    public ModbusConverterDataBaseDto ModbusConverterData { get; set; } = new();
}

public enum ModbusReadCommandDto
{
    ReadCoil,
    ReadDiscreteInputs,
    ReadHoldingRegisters,
    ReadInputRegisters,
}
