/*
 * Element name, gap line thickness and gap line brush for the chart pause control.
 */
using static GraphicsUtility.App.Extensions.BrushExtensions;

namespace GraphicsUtility.App.Constants;

public static class ChartPauseControlConstants
{
    public const string PauseAreaName = "pauseRect";

    public const double ChartGapLineThickness = 4;
    
    public static readonly Avalonia.Media.IBrush ChartGapLineBrush = ParseBrush("rgb(210, 4, 45)");
}
