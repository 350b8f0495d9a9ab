/*
 * Horizontal window in absolute pixels. Start is InitialStart plus the shift given to Move, End is
 * Start plus the fixed width, and both bounds count as inside. Because shifts are absolute,
 * calling Move twice with the same value leaves the window unchanged.
 */
using GraphicsUtility.App.Models.Chart.Axis.TickMark;

namespace GraphicsUtility.App.Models.Chart.Axis;

public class XAxisVisibleArea : AxisVisibleArea
{
    public XAxisVisibleArea(double start, double width)
        : base(start)
    {
        Start = start;
        InitialStart = Start;
        End = Start + width;
        Width = width;
    }

    public double GetWidth() => Width;

    private double Width { get; }

    public bool IsInVisibleArea(double valueInPixels)
    {
        var result = valueInPixels >= Start && valueInPixels <= End;
        return result;
    }

    public override bool IsInVisibleArea(PointModel pointModel)
    {
        return IsInVisibleArea(pointModel.X);
    }

    public bool IsInVisibleArea(XTickMark xTickMark)
    {
        return IsInVisibleArea(xTickMark.GetValueInPixels());
    }

    public void Move(double shift)
    {
        Start = InitialStart + shift;
        End = Start + Width;
    }
}
