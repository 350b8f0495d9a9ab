/*
 * Gives the text of Stream parameter values exactly as StreamParameterValue.GetValue returns it,
 * and empty text for any other value class. Stream values have no numeric form here.
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Services.Parameter.ParameterDisplayValueResolvers;

public class StreamParameterDisplayValueResolver : ParameterDisplayValueResolverBase, IParameterDisplayValueResolver
{
    public StreamParameterDisplayValueResolver() : base(ElementType.Stream)
    {
    }

    /// <summary>
    /// Returns 0 for every input, whether or not it is a stream value.
    /// </summary>
    public double GetDouble(ParameterValueBase parameterValueBase)
    {
        if (parameterValueBase is not StreamParameterValue stringParameterValue)
        {
            return 0;
        }

        return 0;
    }

    public string GetString(ParameterValueBase parameterValueBase)
    {
        string result = string.Empty;
        if (parameterValueBase is StreamParameterValue streamParameterValue)
        {
            return streamParameterValue.GetValue();
        }

        return result;
    }
}
