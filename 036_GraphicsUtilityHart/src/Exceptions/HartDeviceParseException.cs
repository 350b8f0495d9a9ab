/*
 * Raised when device data cannot be parsed from a JSON message. Its message text embeds the whole
 * JSON object.
 */
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Hart.Exceptions;

/// <summary>
/// Represents hart device parse exception.
/// </summary>
public class HartDeviceParseException : HartExceptionBase
{
    public HartDeviceParseException(JObject deviceMessageJObj) : base($"Error while parsing hart device from {deviceMessageJObj}")
    {
    }
}
