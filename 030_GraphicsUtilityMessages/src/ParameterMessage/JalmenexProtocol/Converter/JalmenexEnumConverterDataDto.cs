/*
 * Enum converter data: a map from long values to strings, empty by default.
 */
using System.Collections.Generic;

namespace GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol.Converter;

public class JalmenexEnumConverterDataDto : JalmenexParameterConverterDataDto
{
    public Dictionary<long, string> PossibleValues { get; set; } = new();
}
