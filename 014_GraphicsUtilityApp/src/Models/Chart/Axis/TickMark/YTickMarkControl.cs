/*
 * A value-axis tick: a line going left from the axis and the label right-aligned before it,
 * centred on the mark's row. Marks come from the top down, so a label is left out when it would
 * run into the one above.
 */
using Avalonia;
using Avalonia.Controls;
using GraphicsUtility.App.Constants;

namespace GraphicsUtility.App.Models.Chart.Axis.TickMark;

public class YTickMarkControl : TickMarkControlBase
{
    public YTickMarkControl(Point basePoint, string text, TickMarkSize size, string value,
        YTickMarkControl? prevTickMark)
        : base(basePoint, size, value)
    {
        Line = CreateLine(new Point(basePoint.X - Length, basePoint.Y), basePoint,
            TickMarkConstants.YTickMarkLineName, TickMarkConstants.YTickMarkLineZIndex);

        if (string.IsNullOrWhiteSpace(text))
            return;

        var textBlock = CreateText(text, TickMarkConstants.YTickMarkTextName, TickMarkConstants.AxisYTickMarkFontSize, value);
        var size2 = textBlock.DesiredSize;
        var top = basePoint.Y - size2.Height / 2;
        var prevText = prevTickMark?.TextBlock;
        if (prevText != null && top < GetTop(prevText) + prevText.DesiredSize.Height)
            return;

        Canvas.SetLeft(textBlock, basePoint.X - Length - 2 - size2.Width);
        Canvas.SetTop(textBlock, top);
        TextBlock = textBlock;
    }
}
