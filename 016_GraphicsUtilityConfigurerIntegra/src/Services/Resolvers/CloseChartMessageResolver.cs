/*
 * Turns a CloseChart message (CloseChartMessageDto) into a CloseChartMessage with its confirmation
 * flag.
 */
using GraphicsUtility.Messages;
using GraphicsUtility.Models;

namespace GraphicsUtility.ConfigurerIntegration.Services.Resolvers;

public class CloseChartMessageResolver() : ConfigurerMessageResolverBase(ConfigurerMessageTypeDto.CloseChart)
{
    public override ConfigurerMessageBase GetMessage(string data)
    {
        return new CloseChartMessage(GetMessageDto<CloseChartMessageDto>(data).ConfirmationRequired);
    }
}
