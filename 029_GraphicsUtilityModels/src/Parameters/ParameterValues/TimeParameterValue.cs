/*
 * Wraps time values as a TimeSpan and time zones as TimeZoneInfo, each with text output.
 */
namespace GraphicsUtility.Models.Parameters.ParameterValues;

public class TimeParameterValue : ParameterValueBase, IStringValue
{
    public TimeParameterValue(TimeSpan value) : base(value)
    {
        TypedValue = value;
    }

    public TimeSpan TypedValue { get; }

    public TimeSpan GetValue()
    {
        return TypedValue;
    }

    public string GetString()
    {
        var value = GetValue();
        // TimeSpan.ToString uses the invariant constant format, for example 01:30:00 for ninety
        // minutes.
        return value.ToString();
    }
}

public class TimeZoneParameterValue : ParameterValueBase, IStringValue
{
    public TimeZoneParameterValue(TimeZoneInfo value) : base(value)
    {
        TypedValue = value;
    }

    public TimeZoneInfo TypedValue { get; }

    public TimeZoneInfo GetValue()
    {
        return TypedValue;
    }

    public string GetString()
    {
        // Shows the zone's display name rather than its id.
        return GetValue().DisplayName;
    }
}
