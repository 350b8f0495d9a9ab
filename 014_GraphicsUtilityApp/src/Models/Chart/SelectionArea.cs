/*
 * The rectangle drawn while the user Ctrl-drags over the chart to zoom into an area. It spans the
 * start point and the last processed point; StopSelection and CancelSelection end it and hide
 * it, and the bounds of the last selection stay readable.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Extensions;

namespace GraphicsUtility.App.Models.Chart;

public class SelectionArea
{
    private readonly Border _rect;
    private Point _start;
    private Point _end;
    private bool _isActive;

    public SelectionArea()
    {
        _rect = new Border
        {
            Name = SelectionAreaConstants.Name,
            Background = SelectionAreaConstants.Background,
            BorderBrush = SelectionAreaConstants.Border,
            BorderThickness = SelectionAreaConstants.Thickness,
            Opacity = 0.6,
            ZIndex = 50,
            IsVisible = false,
            IsHitTestVisible = false
        };
    }

    public static bool IsSelectionControl(Control control) => control.ContainsName(SelectionAreaConstants.Name);

    public void Attach(Canvas canvas)
    {
        canvas.RemoveByName(SelectionAreaConstants.Name);
        canvas.Children.Add(_rect);
    }

    public bool IsActive() => _isActive;

    public void StartSelection(Point point)
    {
        _start = point;
        _end = point;
        _isActive = true;
        Redraw();
    }

    public void ProcessSelection(Point point)
    {
        if (!_isActive)
            return;

        _end = point;
        Redraw();
    }

    public void StopSelection(Point point)
    {
        _isActive = false;
        _rect.IsVisible = false;
    }

    public void CancelSelection()
    {
        _isActive = false;
        _rect.IsVisible = false;
    }

    public double GetMinX() => Math.Min(_start.X, _end.X);

    public double GetMaxX() => Math.Max(_start.X, _end.X);

    public double GetMinY() => Math.Min(_start.Y, _end.Y);

    public double GetMaxY() => Math.Max(_start.Y, _end.Y);

    private void Redraw()
    {
        Canvas.SetLeft(_rect, GetMinX());
        Canvas.SetTop(_rect, GetMinY());
        _rect.Width = GetMaxX() - GetMinX();
        _rect.Height = GetMaxY() - GetMinY();
        _rect.IsVisible = true;
    }
}
