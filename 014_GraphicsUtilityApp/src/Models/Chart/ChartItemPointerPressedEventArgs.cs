/*
 * A press on a series' hit line: which button, where on the line, and which parameter and series
 * the line belongs to.
 */
using System;
using Avalonia;
using Avalonia.Controls.Shapes;

namespace GraphicsUtility.App.Models.Chart;

public class ChartItemPointerPressedEventArgs : EventArgs
{
    public ChartItemPointerPressedEventArgs(bool isRightMouseBtn, Point position, Guid parameterId, Guid seriesId, Line line)
    {
        IsRightMouseBtn = isRightMouseBtn;
        Position = position;
        ParameterId = parameterId;
        SeriesId = seriesId;
        Line = line;
    }

    public bool IsRightMouseBtn { get; }

    public Point Position { get; }

    public Guid ParameterId { get; }

    public Guid SeriesId { get; }

    public Line Line { get; }
}
