using Avalonia.Media;
using static GraphicsUtility.App.Extensions.BrushExtensions;

namespace GraphicsUtility.App.Constants;

/// <summary>
/// Constants for tickmarks included in XAxis and YAxis for chart.
/// </summary>
public static class TickMarkConstants
{
    /// <summary>
    /// FontSize for YAxis Tickmark.
    /// </summary>
    public const int AxisYTickMarkFontSize = 9;

    /// <summary>
    /// FontSize for XAxis Tickmark.
    /// </summary>
    public const int AxisXTickMarkFontSize = 11;
    
    /// <summary>
    /// Thickness for both XAxis and YAxis Tickmark.
    /// </summary>
    public const double AxisTickMarkThikness = 0.7;
    
    /// <summary>
    /// ZIndex to distinguish layer of Canvas for XAxis Tickmark Line
    /// </summary>
    public const int XTickMarkLineZIndex = 90;

    /// <summary>
    /// ZIndex to distinguish layer of Canvas for YAxis Tickmark Line
    /// </summary>
    public const int YTickMarkLineZIndex = 90;
    
    /// <summary>
    /// <see cref="Avalonia.Controls.Shapes.Shape"/> name for XAxis Tickmark Line
    /// </summary>
    public const string XTickMarkLineName = "xTickMarkLine";

    /// <summary>
    /// <see cref="Avalonia.Controls.Shapes.Shape"/> name for XAxis Tickmark Text
    /// </summary>
    public const string XTickMarkTextName = "xTickMarkText";
    
    /// <summary>
    /// <see cref="Avalonia.Controls.Shapes.Shape"/> name for YAxis Tickmark Line
    /// </summary>
    public const string YTickMarkLineName = "yTickMarkLine";

    /// <summary>
    /// <see cref="Avalonia.Controls.Shapes.Shape"/> name for YAxis Tickmark Text
    /// </summary>
    public const string YTickMarkTextName = "yTickMarkText";    
    
    /// <summary>
    /// RGB for font color when writing tickmark on axis.
    /// </summary>
    public static readonly Brush AxisTickMarkFontColor = ParseBrush("rgb(0,0,0)");

    /// <summary>
    /// Font for both XAxis and YAxis Tickmark.
    /// </summary>
    public static readonly Typeface AxisTickMarkFont = new Typeface(
        "Inter", 
        style: Avalonia.Media.FontStyle.Normal, 
        weight: Avalonia.Media.FontWeight.Normal, 
        stretch: Avalonia.Media.FontStretch.Normal
    );
    
    /// <summary>
    /// Color for both XAxis and YAxis Tickmark.
    /// </summary>
    public static readonly Brush AxisTickMarkColor = new SolidColorBrush(Colors.Black, 1D);
}
