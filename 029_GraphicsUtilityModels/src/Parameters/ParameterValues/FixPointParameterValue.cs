/*
 * Wraps a fixed-point integer with a decimal point position and exposes its scaled value.
 */
namespace GraphicsUtility.Models.Parameters.ParameterValues;

public class FixPointParameterValue : ParameterValueBase, INumberValue, IStringValue
{
    public FixPointParameterValue(long longValue, int pointPosition) : base(longValue)
    {
        LongValue = longValue;
        PointPosition = pointPosition;
        // Divides by ten to the point position and narrows to float: 12345 with position 2 gives
        // 123.45.
        TypedValue = (float)(longValue / Math.Pow(10, pointPosition));
    }

    public long LongValue { get; }
    public int PointPosition { get; }

    public float TypedValue { get; }

    public float GetValue()
    {
        return TypedValue;
    }

    public double GetDouble()
    {
        return TypedValue;
    }

    public string GetString()
    {
        var value = GetDouble();
        if (double.IsNaN(value))
            return "NaN";

        // Always rounds to two decimals, so 1234 with position 3 shows 1.23.
        return $"{value:0.00}";
    }
}
