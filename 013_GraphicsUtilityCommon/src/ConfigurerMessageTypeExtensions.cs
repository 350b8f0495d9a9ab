/*
 * Reads the ConfigurerMessageType field from a JSON message string. It returns Undefined when that
 * field is missing or null.
 */
using GraphicsUtility.Messages;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Common;

public static class ConfigurerMessageTypeExtensions
{
    private static ConfigurerMessageTypeDto GetConfigurerMessageType(this JObject jObject)
    {
        if (jObject["ConfigurerMessageType"]?.Type == JTokenType.Null)
        {
            return ConfigurerMessageTypeDto.Undefined;
        }

        ConfigurerMessageTypeDto result = jObject.GetJObjectField("ConfigurerMessageType", ConfigurerMessageTypeDto.Undefined);

        return result;
    }

    public static ConfigurerMessageTypeDto GetConfigurerMessageType(this string data)
    {
        // JObject.Parse throws on malformed JSON or a non-object root, and nothing here catches
        // it.
        JObject jObj = JObject.Parse(data);
        ConfigurerMessageTypeDto configurerMessageType = GetConfigurerMessageType(jObj);

        return configurerMessageType;
    }
}
