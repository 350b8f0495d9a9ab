/*
 * Wraps an unsigned 64-bit value; GetDouble widens it for charting, so values above 2^53 lose
 * exactness.
 */
namespace GraphicsUtility.Models.Parameters.ParameterValues;

public class UlongParameterValue : ParameterValueBase, INumberValue, IStringValue
{
    public UlongParameterValue(ulong val) : base(val)
    {
        TypedValue = val;
    }

    public ulong TypedValue { get; }

    public ulong GetValue()
    {
        return TypedValue;
    }

    public double GetDouble()
    {
        return TypedValue;
    }

    public string GetString()
    {
        return GetValue().ToString();
    }
}
