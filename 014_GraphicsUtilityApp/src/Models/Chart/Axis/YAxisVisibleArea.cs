/*
 * Vertical window in absolute rows. Start is InitialStart plus the shift passed to Move, End is
 * Start plus the fixed height, and both bounds are inclusive. A PointModel is tested by its Y
 * only.
 */
using GraphicsUtility.App.Models.Chart.Axis.TickMark;

namespace GraphicsUtility.App.Models.Chart.Axis;

public class YAxisVisibleArea : AxisVisibleArea
{
    public YAxisVisibleArea(double start, double height)
        : base(start)
    {
        Start = start;
        InitialStart = Start;
        End = Start + height;
        Height = height;
    }

    public double GetHeight() => Height;

    private double Height { get; }

    public void Move(double shift)
    {
        Start = InitialStart + shift;
        End = Start + Height;
    }

    public bool IsInVisibleArea(double valueInPixels)
    {
        var result = valueInPixels >= Start && valueInPixels <= End;
        return result;
    }

    public override bool IsInVisibleArea(PointModel pointModel)
    {
        return IsInVisibleArea(pointModel.Y);
    }
}
