/*
 * Turns a parameter value into the number the chart plots and the text it shows.
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Services.Parameter;

public interface IParameterValueService
{
    double GetDouble(ParameterValueBase parameterValueBase, ElementType elementType);
    string GetString(ParameterValueBase parameterValueBase, ElementType elementType);
}
