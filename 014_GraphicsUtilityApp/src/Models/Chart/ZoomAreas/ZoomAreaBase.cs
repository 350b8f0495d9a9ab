/*
 * A transparent strip of the chart canvas that tells whether the pointer is over it; the wheel
 * zooms only the axis whose strip is under the pointer.
 */
using Avalonia.Controls;
using Avalonia.Media;
using GraphicsUtility.App.Extensions;

namespace GraphicsUtility.App.Models.Chart.ZoomAreas;

public abstract class ZoomAreaBase
{
    private readonly Border _area;

    protected ZoomAreaBase(string name, double left, double top, double width, double height)
    {
        _area = new Border
        {
            Name = name,
            Background = Brushes.Transparent,
            Width = width < 0 ? 0 : width,
            Height = height < 0 ? 0 : height,
            ZIndex = 95
        };
        Canvas.SetLeft(_area, left);
        Canvas.SetTop(_area, top);
    }

    public bool IsPointerOver => _area.IsPointerOver;

    public void Attach(Canvas canvas)
    {
        canvas.RemoveByName(_area.Name!);
        canvas.Children.Add(_area);
    }
}
