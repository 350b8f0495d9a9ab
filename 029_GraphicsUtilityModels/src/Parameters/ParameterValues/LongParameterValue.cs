/*
 * Wraps a signed 64-bit value; GetString prints plain digits and GetDouble widens it for charting,
 * losing exactness beyond 2^53.
 */
namespace GraphicsUtility.Models.Parameters.ParameterValues;

public class LongParameterValue : ParameterValueBase, INumberValue, IStringValue
{
    public LongParameterValue(long value) : base(value)
    {
        TypedValue = value;
    }

    public long TypedValue { get; }

    public long GetValue()
    {
        return TypedValue;
    }

    public double GetDouble()
    {
        return TypedValue;
    }

    public string GetString()
    {
        return TypedValue.ToString();
    }
}
