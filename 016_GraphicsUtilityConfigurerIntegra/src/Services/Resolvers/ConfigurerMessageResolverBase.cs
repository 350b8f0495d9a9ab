/*
 * Base of the configurer message resolvers, bound to one message type at construction:
 * IsDataSatisfied compares the message's ConfigurerMessageType with it, and GetMessageDto
 * deserializes the text into the type's DTO.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Messages;
using GraphicsUtility.Models;
using Newtonsoft.Json;

namespace GraphicsUtility.ConfigurerIntegration.Services.Resolvers;

public abstract class ConfigurerMessageResolverBase(ConfigurerMessageTypeDto messageType) : IConfigurerMessageResolver
{
    public bool IsDataSatisfied(string data)
    {
        return data.GetConfigurerMessageType() == messageType;
    }

    public abstract ConfigurerMessageBase GetMessage(string data);

    protected static T GetMessageDto<T>(string data) where T : ConfigurerMessageBaseDto
    {
        return JsonConvert.DeserializeObject<T>(data)!;
    }
}
