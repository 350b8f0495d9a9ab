/*
 * Autodetect decimal converter, adding a map from int error codes to strings.
 */
using System.Collections.Generic;

namespace GraphicsUtility.Messages.ParameterMessage.AutodetectProtocol.ConverterData;

public class AutodetectDecimalWithErrorCodeConverterDataDto : AutodetectConverterDataBaseDto
{
    public Dictionary<int, string> ErrorCodeStringCollection { get; set; } = new();
}
