/*
 * Message telling the chart window to close, optionally asking the user to confirm first.
 */
namespace GraphicsUtility.Models;

public class CloseChartMessage : ConfigurerMessageBase
{
    public CloseChartMessage(bool confirmationRequired = false) : base(ConfigurerMessageType.CloseChart)
    {
        ConfirmationRequired = confirmationRequired;
    }

    public bool ConfirmationRequired { get; }
}
