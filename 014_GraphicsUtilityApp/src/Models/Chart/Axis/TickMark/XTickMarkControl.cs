/*
 * A time-axis tick: a line going down from the axis and the label centred under it. The last
 * mark's label ends at the mark, so it stays inside the chart.
 */
using Avalonia;
using Avalonia.Controls;
using GraphicsUtility.App.Constants;

namespace GraphicsUtility.App.Models.Chart.Axis.TickMark;

public class XTickMarkControl : TickMarkControlBase
{
    private const double LabelGap = 4;

    public XTickMarkControl(Point basePoint, string text, TickMarkSize size, string value,
        XTickMarkControl? prevTickMark, bool isLast)
        : base(basePoint, size, value)
    {
        Line = CreateLine(basePoint, new Point(basePoint.X, basePoint.Y + Length),
            TickMarkConstants.XTickMarkLineName, TickMarkConstants.XTickMarkLineZIndex);

        if (string.IsNullOrWhiteSpace(text))
            return;

        var textBlock = CreateText(text, TickMarkConstants.XTickMarkTextName, TickMarkConstants.AxisXTickMarkFontSize, value);
        var width = textBlock.DesiredSize.Width;
        var left = isLast ? basePoint.X - width : basePoint.X - width / 2;
        var prevText = prevTickMark?.TextBlock;
        if (prevText != null && left < GetLeft(prevText) + prevText.DesiredSize.Width + LabelGap)
            return;

        Canvas.SetLeft(textBlock, left);
        Canvas.SetTop(textBlock, basePoint.Y + Length - 2);
        TextBlock = textBlock;
    }
}
