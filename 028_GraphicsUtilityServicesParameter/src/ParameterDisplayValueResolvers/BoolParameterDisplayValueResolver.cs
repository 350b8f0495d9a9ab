/*
 * Turns Boolean parameter values into 1 or 0 and into the text "True" or "False". Any other value
 * object yields 0 or "False".
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Services.Parameter.ParameterDisplayValueResolvers;

public class BoolParameterDisplayValueResolver : ParameterDisplayValueResolverBase, IParameterDisplayValueResolver
{
    public BoolParameterDisplayValueResolver() : base(ElementType.Boolean)
    {
    }

    public double GetDouble(ParameterValueBase parameterValueBase)
    {
        double resultValue = 0;
        if (parameterValueBase is not BoolParameterValue boolParameterValue)
        {
            return resultValue;
        }

        bool value = boolParameterValue.GetValue();
        resultValue = Convert.ToDouble(value);
        return resultValue;
    }

    public string GetString(ParameterValueBase parameterValueBase)
    {
        if (parameterValueBase is not BoolParameterValue boolParameterValue)
        {
            // A value of the wrong class reads as "False" here, where most other resolvers return
            // empty text.
            return false.ToString();
        }

        return boolParameterValue.GetValue() ? true.ToString() : false.ToString();
    }
}
