/*
 * Builds a HartParameterModel from a parameter JSON message. The base class deserializes the
 * JObject into a HartParameterDto. The Hart read command, and which value to take from its reply,
 * are then copied onto the model. Those two values later choose the communication object, the
 * shared buffer and the converter input.
 */
using GraphicsUtility.Hart.Models;
using GraphicsUtility.Hart.Models.Enums;
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Messages.ParameterMessage.HartProtocol;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Services.Parameter;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Hart.Services.MessageResolvers;

public class HartParameterMessageResolver : ParameterMessageResolverBase
{
    public HartParameterMessageResolver() : base(DeviceProtocolDto.Hart)
    {
    }

    public override HartParameterModel ResolveParameter(JObject parameterMessageJObj)
    {
        var paramMessage = GetParamMessage<HartParameterDto>(parameterMessageJObj);

        var result = new HartParameterModel(paramMessage.Id,
                                            paramMessage.Name,
                                            (ElementType)paramMessage.ElementType,
                                            paramMessage.FullName)
                     {
                         HartReadCommand  = (HartReadCommand)paramMessage.HartReadCommand,
                         ReadParameter = (HartParameter)paramMessage.ReadParameterMessageDto
                     };
        return result;
    }

}
