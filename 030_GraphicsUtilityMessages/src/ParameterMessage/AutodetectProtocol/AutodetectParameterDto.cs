/*
 * Autodetect parameter: optional Modbus register, a length in words, and converter data that may
 * hold the decimal, enum, fixed-point or string subclass.
 */
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Messages.ParameterMessage.AutodetectProtocol.ConverterData;

namespace GraphicsUtility.Messages.ParameterMessage.AutodetectProtocol;

public class AutodetectParameterDto : ParameterDto
{
    public ushort? ModbusRegistry { get; set; }
    public ushort WordsLength {get; set;}
    public AutodetectConverterDataBaseDto AutodetectConverterData { get; set; } = new();
}
