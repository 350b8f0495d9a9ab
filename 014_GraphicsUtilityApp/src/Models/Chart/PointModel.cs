/*
 * A point of the chart in plot pixels, before the pan offsets and paddings are applied.
 */
namespace GraphicsUtility.App.Models.Chart;

public class PointModel
{
    public PointModel(double x, double y)
    {
        X = x;
        Y = y;
    }

    public double X { get; }

    public double Y { get; }
}
