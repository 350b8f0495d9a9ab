/*
 * Turns an already deserialized ParameterDto into a ParameterModel.
 */
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.Services.Parameter;

public interface IParameterResolver
{
    bool CanResolveParameter(ParameterDto parameterDto);
    ParameterModel GetParameter(ParameterDto parameterDto);
}
