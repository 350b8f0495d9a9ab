/*
 * Reads a parameter's ElementType, or null when it is missing. It also extracts a configurer
 * message's parameter section (AddParameterMessageDto.ParameterDto) as a JObject.
 */
using GraphicsUtility.Messages.ParameterMessage.Common;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Common;

public static class ParameterExtensions
{
    public static ElementTypeDto? GetParamType(this JToken parameterJObject)
    {
        return parameterJObject.GetJObjectField("ElementType", (ElementTypeDto?)null);
    }

    public static JObject? GetParamMessage(this JObject configurerMessage)
     => configurerMessage["ParameterDto"]?.ToObject<JObject>();
}
