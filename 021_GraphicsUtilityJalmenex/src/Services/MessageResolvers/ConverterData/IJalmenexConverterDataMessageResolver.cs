/*
 * Contract for building typed converter settings from a parameter's JSON, with a test for whether
 * a token fits.
 */
using GraphicsUtility.Jalmenex.Models.Converter;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Jalmenex.Services.MessageResolvers.ConverterData;

public interface IJalmenexConverterDataMessageResolver
{
    bool CanResolve(JToken parameterJObject);

    JalmenexParameterConverterData Resolve(JToken parameterJObject);
}
