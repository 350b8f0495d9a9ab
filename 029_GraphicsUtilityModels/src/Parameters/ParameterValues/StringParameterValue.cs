/*
 * Wraps a plain text value; GetValue and GetString return the stored string as is.
 */
namespace GraphicsUtility.Models.Parameters.ParameterValues;

public class StringParameterValue : ParameterValueBase, IStringValue
{
    public StringParameterValue(string value) : base(value)
    {
        TypedValue = value;
    }

    public string TypedValue { get; }

    public string GetValue()
    {
        return TypedValue;
    }

    public string GetString() => GetValue();
}
