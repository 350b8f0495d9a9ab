/*
 * Handles Float elements whose value is a FloatParameterValue. It shares ElementType.Float with
 * the double resolver, and the value's runtime type separates the two. An error value gives 0 or
 * its error text, NaN gives 0 or "NaN", and values of any other class give 0 or empty text.
 */
using System.Globalization;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Services.Parameter.ParameterDisplayValueResolvers;

public class FloatParameterDisplayValueResolver : ParameterDisplayValueResolverBase, IParameterDisplayValueResolver
{
    public FloatParameterDisplayValueResolver() : base(ElementType.Float)
    {
    }

    /// <summary>
    /// Narrows the base element-type check to FloatParameterValue, so each of the two Float
    /// resolvers claims only its own value class.
    /// </summary>
    public override bool IsForElementType(ElementType elementType, ParameterValueBase parameterValueBase)
    {
        if (elementType != ElementType.Float)
        {
            return false;
        }

        return parameterValueBase is FloatParameterValue;
    }


    public double GetDouble(ParameterValueBase parameterValueBase)
    {
        double resultValue = 0;
        if (parameterValueBase is not FloatParameterValue floatParameterValue)
        {
            return resultValue;
        }

        if (floatParameterValue.IsError)
        {
            return resultValue;
        }

        float parameterValue = floatParameterValue.GetValue();
        if (float.IsNaN(parameterValue))
        {
            return 0;
        }

        // Widening float to double is exact but shows the float's binary rounding, so 0.1f becomes
        // about 0.100000001.
        resultValue = parameterValue;
        return resultValue;
    }

    public string GetString(ParameterValueBase parameterValueBase)
    {
        string resultValue = string.Empty;
        if (parameterValueBase is not FloatParameterValue floatParameterValue)
        {
            return resultValue;
        }

        if (floatParameterValue.IsError)
        {
            return floatParameterValue.ErrorText;
        }

        float parameterValue = floatParameterValue.GetValue();
        if (float.IsNaN(parameterValue))
        {
            return "NaN";
        }

        // Unlike the double resolver, this uses no fixed decimals. It gives the float's shortest
        // round-trip text in the current culture, so 2.5f shows as 2.5, or as 2,5 in a culture
        // that uses a comma.
        resultValue = parameterValue.ToString(CultureInfo.CurrentCulture);
        return resultValue;
    }
}
