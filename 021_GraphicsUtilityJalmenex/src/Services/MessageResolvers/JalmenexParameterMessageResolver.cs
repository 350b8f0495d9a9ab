/*
 * Builds a JalmenexParameterModel from a parameter JSON message. The base class turns the JObject
 * into a JalmenexParameterDto; the first converter-data resolver that fits the message's Jalmenex
 * type reads the converter settings from the same message.
 */
using GraphicsUtility.Jalmenex.Exceptions;
using GraphicsUtility.Jalmenex.Models;
using GraphicsUtility.Jalmenex.Services.MessageResolvers.ConverterData;
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Services.Parameter;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Jalmenex.Services.MessageResolvers;

public class JalmenexParameterMessageResolver(IEnumerable<IJalmenexConverterDataMessageResolver> converterDataMessageResolvers)
    : ParameterMessageResolverBase(DeviceProtocolDto.Jalmenex)
{
    public override JalmenexParameterModel ResolveParameter(JObject parameterMessageJObj)
    {
        var paramMessage = GetParamMessage<JalmenexParameterDto>(parameterMessageJObj);
        var converterDataResolver = converterDataMessageResolvers.FirstOrDefault(r => r.CanResolve(parameterMessageJObj))
                                    ?? throw new JalmenexConverterDataParseException(parameterMessageJObj);

        // The DTO enums have the same members in the same order as the model enums.
        return new JalmenexParameterModel(paramMessage.Id, paramMessage.Name, (ElementType)paramMessage.ElementType, paramMessage.FullName.Trim())
               {
                   Hash = paramMessage.Hash,
                   ChanelIndex = paramMessage.ChanelIndex,
                   Index = paramMessage.Index,
                   JalmenexType = (JalmenexType)paramMessage.JalmenexType,
                   DataLength = paramMessage.DataLength,
                   ConvertData = converterDataResolver.Resolve(parameterMessageJObj)
               };
    }
}
