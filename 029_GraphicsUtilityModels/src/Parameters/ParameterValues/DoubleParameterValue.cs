/*
 * Wraps a double reading that may carry a device error code and error text.
 */
namespace GraphicsUtility.Models.Parameters.ParameterValues;

public class DoubleParameterValue : ParameterValueBase, INumberValue, IStringValue
{
    /// <summary>
    /// Codes of -1 or below mean no error; any code of 0 or more marks the value as failed.
    /// </summary>
    public DoubleParameterValue(double value, int errorCode = -1, string errorText = "") : base(value)
    {
        ErrorText = errorText;
        ErrorCode = errorCode;
        TypedValue = value;
    }

    public bool IsError => ErrorCode > -1;

    private int ErrorCode { get; }
    public string ErrorText { get; }

    public double TypedValue { get; }

    public double GetValue()
    {
        return TypedValue;
    }

    public double GetDouble()
    {
        return TypedValue;
    }

    public string GetString()
    {
        // Error text wins over the number, then NaN is reported by name before formatting.
        if (IsError)
            return ErrorText;

        if (double.IsNaN(TypedValue))
            return "NaN";

        // Rounds to two decimals with the current culture's separator, so 3.14159 becomes 3.14.
        return $"{TypedValue:0.00}";
    }
}
