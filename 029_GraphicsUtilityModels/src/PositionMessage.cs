/*
 * Message carrying a window position as top and left coordinates.
 */
namespace GraphicsUtility.Models;

public class PositionMessage(int top, int left) : ConfigurerMessageBase(ConfigurerMessageType.Position)
{
    public int Top { get; set; } = top;
    public int Left { get; set; } = left;
}
