/*
 * State of a pointer drag (pan). Reset stores the axes' current shifts; while dragging, DX and DY
 * are those shifts moved against the pointer, so the content follows it: dragging right by 30
 * pixels lowers DX by 30.
 */
using Avalonia;

namespace GraphicsUtility.App.Models.Chart;

public class DrugModel
{
    private double _baseX;
    private double _baseY;
    private Point _start;
    private Point _last;

    public double DX { get; private set; }

    public double DY { get; private set; }

    public bool IsDrug { get; private set; }

    public void Start(Point position)
    {
        _start = position;
        _last = position;
        DX = _baseX;
        DY = _baseY;
        IsDrug = true;
    }

    public void Process(Point position)
    {
        _last = position;
        DX = _baseX - (position.X - _start.X);
        DY = _baseY - (position.Y - _start.Y);
    }

    public void End()
    {
        if (!IsDrug)
            return;

        IsDrug = false;
        _baseX = DX;
        _baseY = DY;
    }

    public void Reset(double x, double y)
    {
        _baseX = x;
        _baseY = y;
        DX = x;
        DY = y;
    }

    public void Reset(decimal x, decimal y) => Reset((double)x, (double)y);

    /// <summary>
    /// Restarts the horizontal drag from x at the current pointer position.
    /// </summary>
    public void ResetX(double x)
    {
        _baseX = x;
        _start = new Point(_last.X, _start.Y);
        DX = x;
    }
}
