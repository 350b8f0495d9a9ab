/*
 * Handles Float elements whose value arrives as a DoubleParameterValue. It shares
 * ElementType.Float with the float resolver, and the value's runtime type tells the two apart. An
 * error value gives 0 or its error text, and NaN gives 0 or "NaN".
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Services.Parameter.ParameterDisplayValueResolvers;

public class DoubleParameterDisplayValueResolver : ParameterDisplayValueResolverBase, IParameterDisplayValueResolver
{
    public DoubleParameterDisplayValueResolver() : base(ElementType.Float)
    {
    }

    /// <summary>
    /// Overrides the base check, which compares only the element type, so that a Float element
    /// holding a FloatParameterValue is left to the float resolver.
    /// </summary>
    public override bool IsForElementType(ElementType elementType, ParameterValueBase parameterValueBase)
    {
        if (elementType != ElementType.Float)
        {
            return false;
        }

        return parameterValueBase is DoubleParameterValue;
    }

    public double GetDouble(ParameterValueBase parameterValueBase)
    {
        double resultValue = 0;
        if (parameterValueBase is not DoubleParameterValue doubleParameterValue)
        {
            return resultValue;
        }

        // IsError is checked before GetValue, so an error value always reads as 0.
        if (doubleParameterValue.IsError)
        {
            return resultValue;
        }

        double parameterValue = doubleParameterValue.GetValue();
        // NaN is mapped to 0, so the numeric form never carries NaN.
        if (double.IsNaN(parameterValue))
        {
            return 0;
        }

        resultValue = parameterValue;
        return resultValue;
    }

    public string GetString(ParameterValueBase parameterValueBase)
    {
        string resultValue = string.Empty;
        if (parameterValueBase is not DoubleParameterValue doubleParameterValue)
        {
            return resultValue;
        }

        if (doubleParameterValue.IsError)
        {
            return doubleParameterValue.ErrorText;
        }

        double parameterValue = doubleParameterValue.GetValue();
        if (double.IsNaN(parameterValue))
        {
            return "NaN";
        }

        // The text always has two decimals, with the current culture's separator, so 3.14159 shows
        // as 3.14 and 2 shows as 2.00.
        resultValue = $"{parameterValue:0.00}";
        return resultValue;
    }
}
