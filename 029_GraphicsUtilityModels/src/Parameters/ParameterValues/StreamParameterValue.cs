/*
 * Wraps stream content held as a string; GetValue and GetString both return that same text
 * unchanged.
 */
namespace GraphicsUtility.Models.Parameters.ParameterValues;

public class StreamParameterValue : ParameterValueBase, IStringValue
{
    public StreamParameterValue(string value) : base(value)
    {
        TypedValue = value;
    }

    public string TypedValue { get; }

    public string GetValue()
    {
        return TypedValue;
    }

    public string GetString()
    {
        return GetValue();
    }
}
