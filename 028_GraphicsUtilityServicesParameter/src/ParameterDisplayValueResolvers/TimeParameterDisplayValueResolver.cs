/*
 * Turns Time parameter values, held as a TimeSpan, into a tick count and into the TimeSpan's
 * constant-format text. Values of any other class give 0 or empty text.
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Services.Parameter.ParameterDisplayValueResolvers;

public class TimeParameterDisplayValueResolver : ParameterDisplayValueResolverBase, IParameterDisplayValueResolver
{
    public TimeParameterDisplayValueResolver() : base(ElementType.Time)
    {
    }

    public double GetDouble(ParameterValueBase parameterValueBase)
    {
        double resultValue = 0;
        if (parameterValueBase is not TimeParameterValue timeParameterValue)
        {
            return resultValue;
        }

        TimeSpan value = timeParameterValue.GetValue();
        // Ticks are 100-nanosecond units, so one second gives 10,000,000 and one minute gives
        // 600,000,000.
        resultValue = value.Ticks;
        return resultValue;
    }

    public string GetString(ParameterValueBase parameterValueBase)
    {
        if (parameterValueBase is not TimeParameterValue timeParameterValue)
        {
            return string.Empty;
        }

        TimeSpan value = timeParameterValue.GetValue();
        // TimeSpan.ToString() uses the invariant "c" format, so 1 hour 30 minutes shows as
        // 01:30:00 in every culture.
        string result = value.ToString();
        return result;
    }
}
