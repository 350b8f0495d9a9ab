/*
 * Wraps a bool value, kept both boxed in the base and typed; GetString yields "True" or "False".
 */
namespace GraphicsUtility.Models.Parameters.ParameterValues;

public class BoolParameterValue : ParameterValueBase, IStringValue
{
    public BoolParameterValue(bool value) : base(value)
    {
        TypedValue = value;
    }

    public bool TypedValue { get; }

    public bool GetValue()
    {
        return TypedValue;
    }

    public string GetString()
    {
        return TypedValue.ToString();
    }
}
