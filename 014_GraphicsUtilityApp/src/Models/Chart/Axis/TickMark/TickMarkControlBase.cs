/*
 * Draws one tick mark on the chart canvas: a short line whose length follows the mark's size and,
 * when the mark has a label that does not run into the previous drawn label, a TextBlock. Both
 * are rebuilt on every redraw, so they carry names the canvas clearing does not keep.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using GraphicsUtility.App.Constants;

namespace GraphicsUtility.App.Models.Chart.Axis.TickMark;

public abstract class TickMarkControlBase
{
    protected TickMarkControlBase(Point basePoint, TickMarkSize size, string value)
    {
        BasePoint = basePoint;
        Length = size switch
        {
            TickMarkSize.Big => 9,
            TickMarkSize.Medium => 6,
            _ => 3
        };
        Value = value;
    }

    protected Point BasePoint { get; }

    protected double Length { get; }

    protected string Value { get; }

    protected Line? Line { get; set; }

    /// <summary>
    /// Null when the mark has no label or its label would overlap the previous one.
    /// </summary>
    public TextBlock? TextBlock { get; protected set; }

    public void Attach(Canvas canvas)
    {
        if (Line != null)
            canvas.Children.Add(Line);
        if (TextBlock != null)
            canvas.Children.Add(TextBlock);
    }

    protected static TextBlock CreateText(string text, string name, double fontSize, string value)
    {
        var textBlock = new TextBlock
        {
            Text = text,
            Name = name,
            FontSize = fontSize,
            FontFamily = TickMarkConstants.AxisTickMarkFont.FontFamily,
            Foreground = TickMarkConstants.AxisTickMarkFontColor,
            ZIndex = TickMarkConstants.XTickMarkLineZIndex
        };
        ToolTip.SetTip(textBlock, value);
        textBlock.Measure(Size.Infinity);
        return textBlock;
    }

    protected static Line CreateLine(Point start, Point end, string name, int zIndex) => new()
    {
        StartPoint = start,
        EndPoint = end,
        Name = name,
        Stroke = TickMarkConstants.AxisTickMarkColor,
        StrokeThickness = TickMarkConstants.AxisTickMarkThikness,
        ZIndex = zIndex
    };

    protected static double GetLeft(TextBlock textBlock) => Canvas.GetLeft(textBlock);

    protected static double GetTop(TextBlock textBlock) => Canvas.GetTop(textBlock);
}
