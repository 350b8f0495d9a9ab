/*
 * Places a vertical-axis label 9 pixels to the right of the mark and stringHeight pixels above it,
 * replacing the point the base class set.
 */
namespace GraphicsUtility.App.Models.Chart.Axis.TickMark;

public class YTickMarkText : TickMarkTextBase
{
    private const int stringHeight = 7;
    private const int charLength = 5;

    public YTickMarkText(string txt, double tickMarkXPosition, double tickMarkYPosition)
        : base(txt, tickMarkXPosition, tickMarkYPosition)
    {
        var textXPosition = tickMarkXPosition + 9;
        var textYPosition = tickMarkYPosition - stringHeight;
        Point = new PointModel(textXPosition, textYPosition);
    }

    /// <summary>
    /// Estimated text width: charLength pixels per character.
    /// </summary>
    private int GetStringLength() => Text.Length * charLength;
}
