/*
 * Turns a JSON parameter message into a ParameterModel for one device protocol. Each instance is
 * bound to a protocol when it is constructed. Callers first ask CanResolve with a device message
 * or a DeviceDto, then call ResolveParameter on the instance that matched, which deserializes
 * through GetParamMessage.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Services.Exceptions;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Services.Parameter;

public class ParameterMessageResolverBase : IParameterMessageResolver
{
    public ParameterMessageResolverBase(DeviceProtocolDto deviceType)
    {
        DeviceType = deviceType;
    }

    private DeviceProtocolDto DeviceType
    {
        get;
    }

    /// <summary>
    /// Compares the protocol read from the device message with the one bound at construction.
    /// </summary>
    public bool CanResolve(JObject deviceMessageJObj)
    {
        return deviceMessageJObj.GetDeviceType() == DeviceType;
    }

    public bool CanResolve(DeviceDto deviceDto) => deviceDto.CommunicationProtocol == DeviceType;

    public virtual ParameterModel ResolveParameter(JObject parameterMessageJObj)
    {
        var paramMessageTyped = GetParamMessage<ParameterDto>(parameterMessageJObj);

        // FullName is trimmed, so whitespace around it in the message never reaches the model.
        return new ParameterModel(paramMessageTyped.Id, paramMessageTyped.Name, (ElementType)paramMessageTyped.ElementType, paramMessageTyped.FullName.Trim());
    }

    /// <summary>
    /// Derived resolvers pass a richer ParameterDto subtype as T. A null deserialization result
    /// becomes a ParameterParseException that carries the raw message and the protocol.
    /// </summary>
    protected T GetParamMessage<T>(JObject parameterMessageJObj) where T : ParameterDto
    {
        T? messageDto = parameterMessageJObj.ToObject<T>();
        if (messageDto == null)
        {
            throw new ParameterParseException(parameterMessageJObj, DeviceType);
        }

        return messageDto;
    }
}
