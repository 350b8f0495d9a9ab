/*
 * Tests whether chart points and line segments fall within the visible area. The X and Y visible
 * ranges are combined into one rectangle, and its edges are checked for crossings by the segment.
 */
using Avalonia;
using GraphicsUtility.App.Models.Chart;
using GraphicsUtility.App.Models.Chart.Axis;

namespace GraphicsUtility.App.Extensions;

public static class VisibleAreaExtnesions
{
    public static bool CrossPointAndVisibleAreas(PointModel point,
        XAxisVisibleArea xAxisVisibleArea,
        YAxisVisibleArea yAxisVisibleArea)
    {
        var rectangle = ToRect(xAxisVisibleArea, yAxisVisibleArea);
        bool res = CrossPointAndRect(point, rectangle);

        return res;
    }

    public static bool CrossVisibleAreasAndLine(PointModel p1,
        PointModel p2,
        XAxisVisibleArea xAxisVisibleArea,
        YAxisVisibleArea yAxisVisibleArea)
    {
        var rectangle = ToRect(xAxisVisibleArea, yAxisVisibleArea);
        bool res = CrossSegmentAndRect(p1, p2, rectangle);

        return res;
    }

    private static bool CrossPointAndRect(PointModel a, Rect rect)
    {
        bool res = rect.Contains(new Point(a.X, a.Y));
        return res;
    }

    private static bool CrossSegmentAndRect(PointModel a1, PointModel a2, Rect Rect)
    {
        // A segment with an endpoint inside is visible. Otherwise it can only pass through the
        // area by crossing one of the four edges.
        if (CrossPointAndRect(a1, Rect))
        {
            return true;
        }

        if (CrossPointAndRect(a2, Rect))
        {
            return true;
        }

        // The edges are checked in turn: top, bottom, left and right.
        if (CrossSegments(a1, a2, new PointModel(Rect.Left, Rect.Top), new PointModel(Rect.Right, Rect.Top)))
        {
            return true;
        }

        if (CrossSegments(a1, a2, new PointModel(Rect.Left, Rect.Bottom), new PointModel(Rect.Right, Rect.Bottom)))
        {
            return true;
        }

        if (CrossSegments(a1, a2, new PointModel(Rect.Left, Rect.Bottom), new PointModel(Rect.Left, Rect.Top)))
        {
            return true;
        }

        if (CrossSegments(a1, a2, new PointModel(Rect.Right, Rect.Bottom), new PointModel(Rect.Right, Rect.Top)))
        {
            return true;
        }

        return false;
    }

    private static bool CrossSegments(PointModel a1, PointModel a2, PointModel b1, PointModel b2)
    {
        // The v values are cross products giving the side of each endpoint relative to the other
        // segment's line. A product of 0 or less means the endpoints straddle or touch that line.
        // For example, (0,0)-(2,2) against (0,2)-(2,0) gives v1 -4, v2 4, v3 4 and v4 -4, so the
        // segments cross.
        float v1 = (float)((b2.X - b1.X) * (a1.Y - b1.Y) - (b2.Y - b1.Y) * (a1.X - b1.X));
        float v2 = (float)((b2.X - b1.X) * (a2.Y - b1.Y) - (b2.Y - b1.Y) * (a2.X - b1.X));
        float v3 = (float)((a2.X - a1.X) * (b1.Y - a1.Y) - (a2.Y - a1.Y) * (b1.X - a1.X));
        float v4 = (float)((a2.X - a1.X) * (b2.Y - a1.Y) - (a2.Y - a1.Y) * (b2.X - a1.X));

        return v1 * v2 <= 0 && v3 * v4 <= 0;
    }

    private static Rect ToRect(XAxisVisibleArea xAxisVisibleArea, YAxisVisibleArea yAxisVisibleArea)
    {
        // The rectangle starts at both axes' start values, and its size comes from the areas'
        // width and height.
        return new Rect(xAxisVisibleArea.Start, yAxisVisibleArea.Start,
            xAxisVisibleArea.GetWidth(), yAxisVisibleArea.GetHeight());
    }
}
