/*
 * Turns Signed parameter values held as a LongParameterValue into a double and into decimal text.
 * Values of any other class give 0 or empty text.
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Services.Parameter.ParameterDisplayValueResolvers;

public class SignedParameterDisplayValueResolver : ParameterDisplayValueResolverBase, IParameterDisplayValueResolver
{
    public SignedParameterDisplayValueResolver() : base(ElementType.Signed)
    {
    }

    public double GetDouble(ParameterValueBase parameterValueBase)
    {
        double resultValue = 0;
        if (parameterValueBase is not LongParameterValue longParameterValue)
        {
            return resultValue;
        }

        long value = longParameterValue.GetValue();
        if (double.IsNaN(value))
        {
            return 0;
        }

        // Converting long to double is exact up to 2^53 in magnitude. Beyond that the nearest
        // double is returned, so 9007199254740993 becomes 9007199254740992.
        resultValue = value;
        return resultValue;
    }

    public string GetString(ParameterValueBase parameterValueBase)
    {
        if (parameterValueBase is not LongParameterValue longParameterValue)
        {
            return string.Empty;
        }

        long value = longParameterValue.GetValue();
        if (double.IsNaN(value))
        {
            return "NaN";
        }

        // Plain digits with no grouping, so 1234567 shows as 1234567.
        return value.ToString();
    }
}
