/*
 * Raised when a parameter cannot be parsed from a JSON message. Its message text embeds the whole
 * JSON object.
 */
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Hart.Exceptions;

/// <summary>
/// Represents hart parameter parse exception.
/// </summary>
public class HartParameterParseException : HartExceptionBase
{
    public HartParameterParseException(JObject paramMessageJObj) : base($"Error while parsing hart parameter from {paramMessageJObj}")
    {
    }
}
