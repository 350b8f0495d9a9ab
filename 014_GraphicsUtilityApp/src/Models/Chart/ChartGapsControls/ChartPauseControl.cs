/*
 * Draws a chart-wide gap (pause) as a shaded band from its start to its end across the plot
 * height, edged by the gap line; an open gap is a single line at its start. In duration mode the
 * paused time is left out of the time axis, so the gap collapses to a line at its start, moved
 * left by the width of the gaps before it. The tooltip gives the start and end times. The element
 * name holds the gap id.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Extensions;

namespace GraphicsUtility.App.Models.Chart.ChartGapsControls;

public class ChartPauseControl
{
    private readonly Border _pauseRect;

    public ChartPauseControl(ChartPause chartPause, double height, double startXPosition, double endXPosition,
        double pauseOffset, bool showChartDuration)
    {
        Id = chartPause.Id;
        _pauseRect = new Border
        {
            Name = $"{ChartPauseControlConstants.PauseAreaName}-{Id}",
            Background = ParameterChartDataPauseControlConstants.ParameterChartDataPauseBackgroundBrush,
            BorderBrush = ChartPauseControlConstants.ChartGapLineBrush,
            ZIndex = 4,
            Cursor = CursorConstants.CrossCursor
        };
        Update(startXPosition, endXPosition, chartPause, height, showChartDuration, pauseOffset);
    }

    public Guid Id { get; }

    public static bool IsChartPauseControl(Control control) =>
        control.ContainsName(ChartPauseControlConstants.PauseAreaName);

    public void Attach(Canvas canvas)
    {
        Remove(canvas);
        canvas.Children.Add(_pauseRect);
    }

    public void Remove(Canvas canvas)
    {
        canvas.RemoveByName(_pauseRect.Name!);
    }

    public void Update(double startXPosition, double endXPosition, ChartPause chartPause, double height,
        bool showChartDuration, double pauseOffset)
    {
        var thickness = ChartPauseControlConstants.ChartGapLineThickness;
        var start = startXPosition;
        var width = Math.Max(0, endXPosition - startXPosition);
        if (showChartDuration)
        {
            start -= pauseOffset;
            width = 0;
        }

        _pauseRect.Width = width + thickness;
        _pauseRect.Height = Math.Max(0, height);
        _pauseRect.BorderThickness = new Thickness(thickness / 2, 0, thickness / 2, 0);
        Canvas.SetLeft(_pauseRect, start - thickness / 2);
        Canvas.SetTop(_pauseRect, Consts.ChartAxisUpperPadding);
        ToolTip.SetTip(_pauseRect, chartPause.GetPauseText());
    }
}
