/*
 * Layers of the chart canvas. Grid lines lie under the series (2) and their hit areas (3); the
 * white overlap blocks cover series that run into the paddings; the axis lines lie on the blocks,
 * under the tick marks (90) and the pins (100).
 */
namespace GraphicsUtility.App.Constants;

public static class ZIndexConstants
{
    public const int GridLineZIndex = 0;

    public const int XAxisOverlapBlockZIndex = 80;

    public const int YAxisOverlapBlockZIndex = 80;

    public const int XAxisLineZIndex = 85;

    public const int YAxisLineZIndex = 85;
}
