/*
 * Turns DateTime parameter values into an OLE Automation date number and into text formatted for
 * the current culture. Values of any other class give 0 or empty text.
 */
using System.Globalization;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Services.Parameter.ParameterDisplayValueResolvers;

public class DateTimeParameterDisplayValueResolver : ParameterDisplayValueResolverBase, IParameterDisplayValueResolver
{
    public DateTimeParameterDisplayValueResolver() : base(ElementType.DateTime)
    {
    }

    public double GetDouble(ParameterValueBase parameterValueBase)
    {
        double resultValue = 0;
        if (parameterValueBase is not DateTimeParameterValue dateTimeParameterValue)
        {
            return resultValue;
        }

        DateTime dateTimeValue = dateTimeParameterValue.GetValue();
        // ToOADate counts days from the OLE Automation base date and stores the time of day as the
        // fraction, so noon on the day after the base gives 1.5.
        resultValue = dateTimeValue.ToOADate();
        return resultValue;
    }

    public string GetString(ParameterValueBase parameterValueBase)
    {
        if (parameterValueBase is not DateTimeParameterValue dateTimeParameterValue)
        {
            return string.Empty;
        }

        DateTime dateTimeValue = dateTimeParameterValue.GetValue();
        // CurrentCulture makes the text follow the machine's regional settings, so the same value
        // can read differently on two machines.
        string result = dateTimeValue.ToString(CultureInfo.CurrentCulture);

        return result;
    }
}
