/*
 * Position message carrying top and left coordinates as integers.
 */
namespace GraphicsUtility.Messages;

public class PositionMessageDto : ConfigurerMessageBaseDto
{
    public int Top { get; set; }
    public int Left { get; set; }
}
