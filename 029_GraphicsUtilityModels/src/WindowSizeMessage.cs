/*
 * Message reporting chart window geometry: size, top-left position, an integer state, and whether
 * full screen was just left; all values are fixed at construction.
 */
namespace GraphicsUtility.Models;

public class WindowSizeMessage(
    int width,
    int height,
    bool isExitFromFullScreen,
    int top,
    int left,
    int state) :
    ConfigurerMessageBase(ConfigurerMessageType.WindowSize)
{
    public int Width { get; } = width;
    public int Height { get; } = height;
    public bool IsExitFromFullScreen { get; } = isExitFromFullScreen;
    public int Top { get; } = top;
    public int Left { get; } = left;
    public int State { get; } = state;
}
