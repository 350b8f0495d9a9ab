/*
 * Float converter data: timestamp and error-code flags, plus a map from int to string that is
 * empty by default.
 */
using System.Collections.Generic;

namespace GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol.Converter;

public class JalmenexFloatConverterDataDto : JalmenexParameterConverterDataDto
{
    public bool HasTimestamp { get; set; }
    public bool WithErrorCode { get; set; }
    public Dictionary<int, string> Strings { get; set; } = new();
}
