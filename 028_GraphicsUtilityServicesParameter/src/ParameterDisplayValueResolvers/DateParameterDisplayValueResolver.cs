/*
 * Turns Date parameter values into a number and into display text. Values of any other class give
 * 0 or empty text.
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Services.Parameter.ParameterDisplayValueResolvers;

public class DateParameterDisplayValueResolver : ParameterDisplayValueResolverBase, IParameterDisplayValueResolver
{
    public DateParameterDisplayValueResolver() : base(ElementType.Date)
    {
    }

    public double GetDouble(ParameterValueBase parameterValueBase)
    {
        double resultValue = 0;
        if (parameterValueBase is not DateParameterValue dateParameterValue)
        {
            return resultValue;
        }

        DateOnly value = dateParameterValue.GetValue();
        // Only the day of the month is returned, so the 15th of any month yields 15 and the month
        // and year are dropped.
        resultValue = value.Day;
        return resultValue;
    }

    public string GetString(ParameterValueBase parameterValueBase)
    {
        if (parameterValueBase is not DateParameterValue dateParameterValue)
        {
            return string.Empty;
        }

        DateOnly dateTimeValue = dateParameterValue.GetValue();
        // DateOnly.ToString() uses the short date pattern of the current culture.
        string result = dateTimeValue.ToString();

        return result;
    }
}
