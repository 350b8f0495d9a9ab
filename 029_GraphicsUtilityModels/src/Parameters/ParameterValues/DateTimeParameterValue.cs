/*
 * Wraps a date and time value; GetString formats it with the current culture, so the text differs
 * between machines with different regional settings.
 */
using System.Globalization;

namespace GraphicsUtility.Models.Parameters.ParameterValues;

public class DateTimeParameterValue : ParameterValueBase, IStringValue
{
    public DateTimeParameterValue(DateTime value) : base(value)
    {
        TypedValue = value;
    }

    public DateTime TypedValue { get; }

    public DateTime GetValue()
    {
        return TypedValue;
    }

    public string GetString()
    {
        return TypedValue.ToString(CultureInfo.CurrentCulture);
    }
}
