/*
 * Wraps a float reading that may carry a device error code and error text.
 */
using System.Globalization;

namespace GraphicsUtility.Models.Parameters.ParameterValues;

public class FloatParameterValue : ParameterValueBase, INumberValue, IStringValue
{
    public FloatParameterValue(float value, int errorCode = -1, string errorText = "") : base(value)
    {
        ErrorText = errorText;
        ErrorCode = errorCode;
        TypedValue = value;
    }

    /// <summary>
    /// Any code of 0 or more counts as an error; the default -1 does not.
    /// </summary>
    public bool IsError => ErrorCode > -1;

    private int ErrorCode { get; }
    public string ErrorText { get; }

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
        if (IsError)
            return ErrorText;

        var value = TypedValue;
        if (float.IsNaN(value))
            return "NaN";

        // No rounding here, unlike the double and fixed-point values; the full float is printed
        // with the current culture's decimal separator.
        return value.ToString(CultureInfo.CurrentCulture);
    }
}
