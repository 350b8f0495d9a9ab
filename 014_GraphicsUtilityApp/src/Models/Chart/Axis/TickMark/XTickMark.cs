/*
 * Immutable horizontal tick mark holding its pixel position, its time as nanoseconds from the axis
 * start and as a date, a size and two strings. The base point pairs that position with the Y
 * passed in. GetText returns the constructor's text argument, which XAxisModel fills with the
 * short label that is empty on unlabelled marks.
 */
using System;

namespace GraphicsUtility.App.Models.Chart.Axis.TickMark;

public class XTickMark : ITickMark
{
    private readonly PointModel _basePoint;
    private readonly string _text;
    private readonly string _name;
    private readonly double _valueInPixels;
    private readonly double _value;
    private readonly DateTime _date;
    private readonly TickMarkSize _size;

    public XTickMark(double x, double y, TickMarkSize size, string name, string text, double value, DateTime date)
    {
        _text = text;
        _name = name;
        _value = value;
        _date = date;
        _valueInPixels = x;
        _size = size;
        _basePoint = new PointModel(x, y);
    }

    public string GetText() => _text;

    public double GetValueInPixels() => _valueInPixels;

    public double GetValue() => _value;

    public AxisType GetAxisType() => AxisType.X;

    public DateTime GetDate() => _date;

    public TickMarkSize GetSize() => _size;
    public PointModel GetBasePoint() => _basePoint;
}
