/*
 * Turns a Position message (PositionMessageDto) into a PositionMessage with its top and left.
 */
using GraphicsUtility.Messages;
using GraphicsUtility.Models;

namespace GraphicsUtility.ConfigurerIntegration.Services.Resolvers;

public class PositionMessageResolver() : ConfigurerMessageResolverBase(ConfigurerMessageTypeDto.Position)
{
    public override ConfigurerMessageBase GetMessage(string data)
    {
        var dto = GetMessageDto<PositionMessageDto>(data);
        return new PositionMessage(dto.Top, dto.Left);
    }
}
