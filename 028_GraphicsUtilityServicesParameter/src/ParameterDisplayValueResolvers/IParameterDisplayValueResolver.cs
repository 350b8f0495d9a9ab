/*
 * Display resolver for one element type: the number and the text of a value.
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Services.Parameter.ParameterDisplayValueResolvers;

public interface IParameterDisplayValueResolver
{
    bool IsForElementType(ElementType elementType, ParameterValueBase parameterValueBase);
    double GetDouble(ParameterValueBase parameterValueBase);
    string GetString(ParameterValueBase parameterValueBase);
}
