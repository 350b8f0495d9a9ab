/*
 * Holds a trimmed label text and the point where it is drawn; subclasses may replace the point in
 * their constructors.
 */
namespace GraphicsUtility.App.Models.Chart.Axis.TickMark;

public class TickMarkTextBase
{
    public TickMarkTextBase(string txt, double tickMarkXPosition, double tickMarkYPosition)
    {
        Text = txt.Trim();
        Point = new PointModel(tickMarkXPosition, tickMarkYPosition);
    }

    public PointModel Point { get; protected init; }
    public string Text { get; }
}
