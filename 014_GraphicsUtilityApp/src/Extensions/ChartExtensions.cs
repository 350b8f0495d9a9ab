/*
 * Converts chart models into Avalonia shapes and rounds axis bounds to a step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Controls.Shapes;
using GraphicsUtility.App.Models;
using GraphicsUtility.App.Models.Chart;

namespace GraphicsUtility.App.Extensions;

public static class ChartExtensions
{
    public static double RoundBoundaryMaxValue2(this double val, double ord)
    {
        // Rounds up to a multiple of ord: 17 with ord 5 gives 20, and the Min variant gives 15.
        var result = ord * Math.Ceiling(val / ord);
        return result;
    }

    public static double RoundBoundaryMinValue2(this double val, double ord)
    {
        var result = ord * Math.Floor(val / ord);
        return result;
    }

    public static Point ToAvaloniaPoint(this PointModel pointModel, double dx, double dy)
    {
        // Shifts by the view offset and then by fixed offsets of 43 and 10 on the two axes.
        var rdx = 43;
        var rdy = 10;
        var x = pointModel.X - dx + rdx;
        var y = pointModel.Y - dy + rdy;

        var res = new Point(x, y);
        return res;
    }

    public static Line ToAvaloniaLine(this ChartLineModel chartLineModel, double dx, double dy)
    {
        var start = ToAvaloniaPoint(chartLineModel.Start, dx, dy);
        var end = ToAvaloniaPoint(chartLineModel.End, dx, dy);

        var line = new Line
        {
            StartPoint = start,
            EndPoint = end
        };
        return line;
    }

    public static List<Point> ToPoints(this IReadOnlyCollection<Line> lines)
    {
        // Union drops duplicate points, so an end point shared by two lines appears once. Start
        // points come first.
        var points = lines.Select(x => x.StartPoint).Union(lines.Select(x => x.EndPoint)).ToList();
        return points;
    }
        
    public static Line CloneLine(this Line line)
    {
        // Copies only the two end points. Stroke and the other properties of the source line are
        // not carried over.
        var newLine = new Line
        {
            StartPoint = line.StartPoint,
            EndPoint = line.EndPoint
        };
        return newLine;
    }
}
