/*
 * Shared element names and the stroke brush for chart axes; the brush is parsed once from an rgb
 * string when the class is first used.
 */
using static GraphicsUtility.App.Extensions.BrushExtensions;

namespace GraphicsUtility.App.Constants;

public static class AxisConstatns
{
    public const string XAxisLineName = "xAxisLine";
    public const string YAxisLineName = "yAxisLine";
    public const string YAxisOverlapBlockName = "yAxisOverlapBlock";
    public const string XAxisOverlapBlockName = "xAxisOverlapBlock";

    public static readonly Avalonia.Media.IBrush AxisBrush = ParseBrush("rgb(190,190,190)");
}
