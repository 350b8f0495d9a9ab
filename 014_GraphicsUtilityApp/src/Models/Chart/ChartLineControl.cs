/*
 * One segment of a series in canvas coordinates, with the numbers of its two points, which name
 * the segment's hit line.
 */
using Avalonia;

namespace GraphicsUtility.App.Models.Chart;

public class ChartLineControl
{
    public ChartLineControl(Point startPoint, Point endPoint, int startPointId, int endPointId)
    {
        StartPoint = startPoint;
        EndPoint = endPoint;
        StartPointId = startPointId;
        EndPointId = endPointId;
    }

    public Point StartPoint { get; }

    public Point EndPoint { get; }

    public int StartPointId { get; }

    public int EndPointId { get; }
}
