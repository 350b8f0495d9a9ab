/*
 * Turns a WindowSize message (WindowSizeMessageDto) into a WindowSizeMessage with the same
 * geometry and state.
 */
using GraphicsUtility.Messages;
using GraphicsUtility.Models;

namespace GraphicsUtility.ConfigurerIntegration.Services.Resolvers;

public class WindowSizeMessageResolver() : ConfigurerMessageResolverBase(ConfigurerMessageTypeDto.WindowSize)
{
    public override ConfigurerMessageBase GetMessage(string data)
    {
        var dto = GetMessageDto<WindowSizeMessageDto>(data);
        return new WindowSizeMessage(dto.Width, dto.Height, dto.IsExitFromFullScreen, dto.Top, dto.Left, dto.State);
    }
}
