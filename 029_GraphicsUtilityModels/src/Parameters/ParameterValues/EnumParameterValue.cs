/*
 * Wraps an integer enum code with a table mapping codes to display labels.
 */
namespace GraphicsUtility.Models.Parameters.ParameterValues;

public class EnumParameterValue : ParameterValueBase, INumberValue, IStringValue
{
    public EnumParameterValue(long value, Dictionary<long, string> possibleValues) : base(value)
    {
        PossibleValues = possibleValues;
        TypedValue = value;
    }

    public Dictionary<long, string> PossibleValues { get; set; }
    public long TypedValue { get; }

    public long GetValue()
    {
        return TypedValue;
    }

    public string GetString()
    {
        var val = GetValue();
        // Falls back to the number as text when the code has no label: with {1: On}, value 1 gives
        // On and 5 gives 5.
        return PossibleValues.GetValueOrDefault(val, val.ToString());
    }

    public double GetDouble()
    {
        return GetValue();
    }
}
