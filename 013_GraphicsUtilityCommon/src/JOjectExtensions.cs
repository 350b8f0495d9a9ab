/*
 * Reads a named field from JSON and converts it to T. It returns defaultVal when the field is
 * absent or converts to null.
 */
namespace GraphicsUtility.Common;

using Newtonsoft.Json.Linq;

public static class JOjectExtensions
{
    public static T GetJObjectField<T>(this JObject jObject, string name, T defaultVal)
    {
        if (jObject[name] is not { } e)
        {
            return defaultVal;
        }

        if (e.ToObject<T>() is { } t)
        { return t; }

        return defaultVal;
    }

    /// <summary>
    /// This overload accepts a token obtained by indexing, as GetDeviceConnectionType and
    /// GetParamType pass.
    /// </summary>
    public static T GetJObjectField<T>(this JToken jObject, string name, T defaultVal = default!)
    {
        if (jObject[name] is not { } e)
        {
            return defaultVal;
        }

        if (e.ToObject<T>() is { } t)
        { return t; }

        return defaultVal;
    }
}
