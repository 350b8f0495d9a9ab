/*
 * Brushes for the cursor tracker line and its label; the text background reuses
 * ChartConstants.WhiteBrush rather than parsing a new brush.
 */
using static GraphicsUtility.App.Extensions.BrushExtensions;

namespace GraphicsUtility.App.Constants;

public static class ChartCursorTrackerConstants
{
    public static readonly Avalonia.Media.IBrush TrackerLabelBorderColor = ParseBrush("rgb(190,190,190)");
    public static readonly Avalonia.Media.IBrush TrackLineBrush = ParseBrush("rgba(208,208,208, .8)");
    public static readonly Avalonia.Media.IBrush TrackerTextBackground = ChartConstants.WhiteBrush;
}
