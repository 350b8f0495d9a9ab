/*
 * Layout margins, default Y range, shared brushes and the main font for charts.
 */
using Avalonia.Media;

namespace GraphicsUtility.App.Constants;

public static class ChartConstants
{
    public const int LeftMargin = 43;
    
    public const int RightMargin = 10;
    
    public const int TopMargin = 10;
    
    public const int BottomMargin = 18;
    
    /// <summary>
    /// Together with DefaultYStartValue this gives a symmetric default Y range from -10 to 10, a
    /// span of 20.
    /// </summary>
    public const int DefaultYEndValue = 10;
    
    public const int DefaultYStartValue = -10;

    public static readonly Avalonia.Media.IBrush BlackBrush = Avalonia.Media.Brushes.Black;
    
    public static readonly Avalonia.Media.IBrush WhiteBrush = Avalonia.Media.Brushes.White;
    
    public static readonly Avalonia.Media.IBrush TransparentBrush = Avalonia.Media.Brushes.Transparent;

    public static readonly FontFamily MainFont = new FontFamily("Inter");
    
}
