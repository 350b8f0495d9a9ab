/*
 * Paddings between the chart control's edges and the plot area, and the axis line thickness. The
 * paddings are the chart margins, the same offsets ChartExtensions.ToAvaloniaPoint and the cursor
 * tracker use.
 */
namespace GraphicsUtility.App.Constants;

public static class Consts
{
    public const double ChartAxisLeftPadding = ChartConstants.LeftMargin;

    public const double ChartAxisUpperPadding = ChartConstants.TopMargin;

    public const double ChartAxisRightPadding = ChartConstants.RightMargin;

    public const double ChartAxisBottomPadding = ChartConstants.BottomMargin;

    public const double ChartAxisPointSize = 1;
}
