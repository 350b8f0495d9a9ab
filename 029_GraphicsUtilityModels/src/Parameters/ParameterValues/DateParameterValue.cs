/*
 * Wraps a date-only value; GetString uses DateOnly.ToString, which follows the current culture's
 * short date pattern.
 */
namespace GraphicsUtility.Models.Parameters.ParameterValues;

public class DateParameterValue : ParameterValueBase, IStringValue
{
    public DateParameterValue(DateOnly value) : base(value)
    {
        TypedValue = value;
    }

    public DateOnly TypedValue { get; }

    public DateOnly GetValue()
    {
        return TypedValue;
    }

    public string GetString()
    {
        return TypedValue.ToString();
    }
}
