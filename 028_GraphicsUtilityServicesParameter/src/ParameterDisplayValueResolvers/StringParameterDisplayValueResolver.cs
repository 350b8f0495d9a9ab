/*
 * Returns the text of String parameter values, and empty text for any other value class. The
 * numeric form is always 0.
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Services.Parameter.ParameterDisplayValueResolvers;

public class StringParameterDisplayValueResolver : ParameterDisplayValueResolverBase, IParameterDisplayValueResolver
{
    public StringParameterDisplayValueResolver() : base(ElementType.String)
    {
    }

    public double GetDouble(ParameterValueBase parameterValueBase)
    {
        return 0;
    }

    public string GetString(ParameterValueBase parameterValueBase)
    {
        if (parameterValueBase is StringParameterValue stringParameterValue)
        {
            // No trimming or formatting is applied to the stored text.
            return stringParameterValue.GetValue();
        }

        return string.Empty;
    }
}
