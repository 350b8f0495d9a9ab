/*
 * Writes NLog entries for the services. Info lines and exception entries begin with "Class.Method
 * -" and end with each extra argument serialized to JSON, joined with "; ".
 */
using GraphicsUtility.Models.Parameters;
using Newtonsoft.Json;
using NLog;
using LogLevel = NLog.LogLevel;

namespace GraphicsUtility.Services.Extensions;

public static class LogExtensions
{
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// The call below binds to the private string overload, not back to this method, because a
    /// string argument matches that overload without params expansion. Each exception produces two
    /// error lines: a summary and the serialized exception.
    /// </summary>
    public static void LogException(this Exception e, string className, string methodName, params object[] data)
    {
        e.LogException(className, methodName, FormatDataString(data));
    }

    private static void LogException(this Exception e, string className, string methodName, string additionalData)
    {
        string eSerialized = JsonConvert.SerializeObject(e);
        logger.Error($"{FormatMethodName(className, methodName)} {e.Message}; {additionalData}");
        logger.Error(eSerialized ?? "");
    }

    public static void LogInfo(this string className, string methodName, string message, params object[] data)
    {
        logger.Info($"{FormatMethodName(className, methodName)} {message} {FormatDataString(data)}");
    }

    /// <summary>
    /// Info line about one parameter: its name and id come first, then each named value.
    /// </summary>
    public static void LogParameterEvent(this ParameterModel parameterModel, string className, string methodName, string message, params KeyValuePair<string, object?>[] data)
    {
        logger.Info($"{FormatMethodName(className, methodName)} {FormatParameter(parameterModel)} {message} {FormatDataString(data.Cast<object>())}");
    }

    public static void LogParameterException(this ParameterModel parameterModel, Exception e, string className, string methodName, params KeyValuePair<string, object?>[] data)
    {
        e.LogException(className, methodName, $"{FormatParameter(parameterModel)}; {FormatDataString(data.Cast<object>())}");
    }

    private static string FormatParameter(ParameterModel parameterModel) => $"parameter {parameterModel.Name} ({parameterModel.Id})";

    private static string FormatDataString(IEnumerable<object> data)
    {
        // Each argument is serialized on its own. Newtonsoft writes enums as numbers by default,
        // so an enum argument appears as its numeric value.
        return string.Join("; ", data.Select(JsonConvert.SerializeObject));
    }

    private static string FormatMethodName(string className, string methodName)
    {
        return $"{className}.{methodName} -";
    }
}
