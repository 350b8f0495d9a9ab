/*
 * Common base for the converter-settings resolvers. Each subclass names the Jalmenex types it
 * serves and the settings DTO it reads; a message without converter data gets the DTO's defaults.
 */
using GraphicsUtility.Jalmenex.Exceptions;
using GraphicsUtility.Jalmenex.Extensions;
using GraphicsUtility.Jalmenex.Models.Converter;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol.Converter;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Jalmenex.Services.MessageResolvers.ConverterData;

public abstract class JalmenexConverterDataMessageResolverBase<TDto>(params JalmenexTypeDto[] jalmenexTypes)
    : IJalmenexConverterDataMessageResolver where TDto : JalmenexParameterConverterDataDto, new()
{
    public bool CanResolve(JToken parameterJObject) =>
        parameterJObject.GetJalmenexParamType() is { } jalmenexType && jalmenexTypes.Contains(jalmenexType);

    public JalmenexParameterConverterData Resolve(JToken parameterJObject)
    {
        TDto? converterData;
        try
        {
            converterData = parameterJObject.GetConverterData<TDto>();
        }
        catch (Exception e) when (e is JsonException or ArgumentException)
        {
            throw new JalmenexConverterDataParseException(parameterJObject);
        }

        return Resolve(converterData ?? new TDto());
    }

    protected abstract JalmenexParameterConverterData Resolve(TDto converterData);
}
