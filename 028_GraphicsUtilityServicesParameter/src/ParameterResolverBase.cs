/*
 * Builds a ParameterModel from a ParameterDto that is already deserialized. Derived classes narrow
 * which DTOs they accept by overriding GetTypedParamMessage.
 */
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.Services.Parameter;

public class ParameterResolverBase : IParameterResolver
{
    /// <summary>
    /// The base GetTypedParamMessage returns its input, so any non-null DTO is accepted. An
    /// override that returns null rejects the DTO.
    /// </summary>
    public bool CanResolveParameter(ParameterDto parameterDto) => GetTypedParamMessage(parameterDto) != null;

    /// <summary>
    /// FullName is passed on as it is, without trimming.
    /// </summary>
    public virtual ParameterModel GetParameter(ParameterDto parameterDto) => new ParameterModel(parameterDto.Id, parameterDto.Name, (ElementType)parameterDto.ElementType, parameterDto.FullName);

    protected virtual ParameterDto? GetTypedParamMessage(ParameterDto parameterDto) => parameterDto;
}
