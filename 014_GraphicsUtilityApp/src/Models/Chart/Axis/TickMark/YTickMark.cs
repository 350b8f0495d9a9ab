/*
 * Immutable vertical tick mark holding its row as the base point's Y, its value, its height above
 * the _minValue row, a size and two strings. GetText returns the text argument, which YAxisModel
 * fills with the formatted label; that label is empty when the value is not a multiple of the
 * label interval.
 */
namespace GraphicsUtility.App.Models.Chart.Axis.TickMark;

public class YTickMark : ITickMark
{
    private readonly string _name;
    private readonly double _valueInPixels;
    private readonly double _value;
    private readonly TickMarkSize _size;
    private readonly PointModel _basePoint;
    private readonly string _text;

    public YTickMark(double x, double y, TickMarkSize size, string name, string text, double value, double valueInPixels)
    {
        _text = text;
        _name = name;
        _value = value;
        _valueInPixels = valueInPixels;
        _size = size;
        _basePoint = new PointModel(x, y);
    }

    public string GetText() => _text;

    public double GetValueInPixels() => _valueInPixels;

    public double GetValue() => _value;

    public AxisType GetAxisType() => AxisType.Y;

    public TickMarkSize GetSize() => _size;

    public PointModel GetBasePoint() => _basePoint;
}
