/*
 * Gives an enum parameter's underlying long as a number and leaves its text to the value object's
 * own ToString. Values of any other class yield 0 or empty text.
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Services.Parameter.ParameterDisplayValueResolvers;

public class EnumParameterDisplayValueResolver : ParameterDisplayValueResolverBase, IParameterDisplayValueResolver
{
    public EnumParameterDisplayValueResolver() : base(ElementType.Enum)
    {
    }

    public double GetDouble(ParameterValueBase parameterValueBase)
    {
        double resultValue = 0;
        if (parameterValueBase is not EnumParameterValue enumParameterValue)
        {
            return resultValue;
        }

        long value = enumParameterValue.GetValue();
        // The long is converted implicitly to double, so magnitudes above 2^53 lose precision.
        resultValue = value;
        return resultValue;
    }

    public string GetString(ParameterValueBase parameterValueBase)
    {
        if (parameterValueBase is EnumParameterValue enumParameterValue)
        {
            // The text comes from EnumParameterValue.ToString, not from the raw number that
            // GetValue returns.
            return enumParameterValue.ToString();
        }
        else
        {
            return string.Empty;
        }
    }
}
