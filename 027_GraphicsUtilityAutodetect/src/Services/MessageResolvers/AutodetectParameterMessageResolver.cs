/*
 * Builds an AutodetectParameterModel from a parameter message of an Autodetect device: first
 * register, length in words, and converter data from the first converter-data resolver that
 * accepts the message (the default one last).
 */
using GraphicsUtility.Autodetect.Models;
using GraphicsUtility.Autodetect.Services.MessageResolvers.ConverterData;
using GraphicsUtility.Messages.ParameterMessage.AutodetectProtocol;
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Services.Parameter;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Autodetect.Services.MessageResolvers;

public class AutodetectParameterMessageResolver(IEnumerable<IAutodetectConverterDataMessageResolver> converterDataResolvers)
    : ParameterMessageResolverBase(DeviceProtocolDto.Autodetect)
{
    public override ParameterModel ResolveParameter(JObject parameterMessageJObj)
    {
        var paramDto = GetParamMessage<AutodetectParameterDto>(parameterMessageJObj);

        var converterDataResolver = converterDataResolvers
            .OrderBy(r => r is AutodetectDefaultConverterDataMessageResolver)
            .First(r => r.CanResolve(parameterMessageJObj));

        return new AutodetectParameterModel(paramDto.Id, paramDto.Name, (ElementType)paramDto.ElementType, paramDto.FullName.Trim())
        {
            ModbusRegistry = paramDto.ModbusRegistry,
            WordsLength = paramDto.WordsLength,
            AutodetectConverterData = converterDataResolver.Resolve(parameterMessageJObj),
        };
    }
}
