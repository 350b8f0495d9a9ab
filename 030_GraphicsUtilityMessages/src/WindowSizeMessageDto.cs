/*
 * Window geometry message: width and height, top-left position, an integer state and a flag for
 * leaving full screen.
 */
namespace GraphicsUtility.Messages;

public class WindowSizeMessageDto : ConfigurerMessageBaseDto
{
    public int Width { get; set; }
    public int Height { get; set; }
    public bool IsExitFromFullScreen { get; set; }
    public int Top { get; set; }
    public int Left { get; set; }
    public int State { get; set; }
}
