/*
 * Handles FloatingPoint elements held as a FixPointParameterValue. The number is the scaled value from
 * GetValue, while the text comes from the value object's own ToString. Values of any other class
 * give 0 or empty text.
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Services.Parameter.ParameterDisplayValueResolvers;

public class FixPointParameterDisplayValueResolver : ParameterDisplayValueResolverBase, IParameterDisplayValueResolver
{
    public FixPointParameterDisplayValueResolver() : base(ElementType.FloatingPoint)
    {
    }

    public double GetDouble(ParameterValueBase parameterValueBase)
    {
        double resultValue = 0;
        if (parameterValueBase is not FixPointParameterValue fixPointParameterValue)
        {
            return resultValue;
        }

        double value = fixPointParameterValue.GetValue();
        if (double.IsNaN(value))
        {
            return 0;
        }

        // GetValue already applies the point position, so no scaling is applied here.
        resultValue = value;
        return resultValue;
    }

    public string GetString(ParameterValueBase parameterValueBase)
    {
        if (parameterValueBase is not FixPointParameterValue fixPointParameterValue)
        {
            return string.Empty;
        }

        var parameterValue = fixPointParameterValue.GetValue();
        if (double.IsNaN(parameterValue))
        {
            return "NaN";
        }

        // The display text comes from the value object itself, not from the long read above. A
        // null ToString result becomes empty text.
        return fixPointParameterValue.ToString() ?? string.Empty;
    }
}
