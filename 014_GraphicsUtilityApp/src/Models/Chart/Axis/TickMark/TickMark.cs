/*
 * The base for axis tick marks: it fixes the text, value, pixel position, size and start point at
 * construction, while each subclass supplies its axis type.
 */
namespace GraphicsUtility.App.Models.Chart.Axis.TickMark;

/// <summary>
/// Базовый класс для всех тиков на осях координат
/// </summary>
public abstract class TickMark
{
    /// <summary>
    /// Текст, отображаемый в конце тика
    /// </summary>
    public string Text { get; }
    
    /// <summary>
    /// Положение тика на оси в пикселях.
    /// </summary>
    public double ValueInPixels { get; }
    
    /// <summary>
    /// Значение тика.
    /// </summary>
    public double Value { get; }
    
    
    /// <summary>
    /// Тип тика.
    /// </summary>
    public abstract AxisType AxisType { get; }
    
    /// <summary>
    /// Размер тика.
    /// </summary>
    public TickMarkSize Size { get; }
    
    /// <summary>
    /// Стартовая точка тика.
    /// </summary>
    public PointModel BasePoint { get; }

    public TickMark(double x, double y, TickMarkSize size, string text, double value, double valueInPixels)
    {
        Text = text;
        Value = value;
        ValueInPixels = valueInPixels;
        Size = size;
        // The x and y arguments become the start point; valueInPixels is kept separately as the
        // position along the axis.
        BasePoint = new PointModel(x, y);
    }
}
