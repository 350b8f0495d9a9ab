/*
 * Base for an axis's visible range: only Start is set here, End and InitialStart are left to
 * derived classes, and the base accepts every point as visible.
 */
namespace GraphicsUtility.App.Models.Chart.Axis;

public class AxisVisibleArea
{
    protected AxisVisibleArea(double start)
    {
        Start = start;
    }

    public double Start { get; protected set; }

    public double End { get; protected set; }

    protected double InitialStart { get; set; }

    /// <summary>
    /// На сколько пиксилов сдвинута область видимости графика
    /// </summary>
    /// <returns>Смещение</returns>
    public double GetShift()
    {
        // The shift is Start minus InitialStart, e.g. 150 minus 100 gives 50.
        var shift = Start - InitialStart;
        return shift;
    }

    public virtual bool IsInVisibleArea(PointModel pointModel)
    {
        return true;
    }
}
