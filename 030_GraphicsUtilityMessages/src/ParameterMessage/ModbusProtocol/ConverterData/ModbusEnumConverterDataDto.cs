/*
 * Enum converter for Modbus, mapping long values to strings; empty by default.
 */
using System.Collections.Generic;

namespace GraphicsUtility.Messages.ParameterMessage.ModbusProtocol.ConverterData;

public class ModbusEnumConverterDataDto : ModbusConverterDataBaseDto
{
    public Dictionary<long, string> PossibleValues { get; set; } = new();
}
