/*
 * Turns a Start message (InitialConfgurerMessageDto) into an InitialConfigurerMessage, which
 * carries no values of its own.
 */
using GraphicsUtility.Messages;
using GraphicsUtility.Models;

namespace GraphicsUtility.ConfigurerIntegration.Services.Resolvers;

public class StartMessageResolver() : ConfigurerMessageResolverBase(ConfigurerMessageTypeDto.Start)
{
    public override ConfigurerMessageBase GetMessage(string data)
    {
        return new InitialConfigurerMessage();
    }
}
