/*
 * Message asking to close the chart, with a flag saying whether confirmation is required.
 */
namespace GraphicsUtility.Messages;

public class CloseChartMessageDto : ConfigurerMessageBaseDto
{
    public bool ConfirmationRequired { get; set; }
}
