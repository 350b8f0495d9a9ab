/*
 * Element names, sizes, brushes, dash pattern, count limit and z-order for pins placed on charts.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using static GraphicsUtility.App.Extensions.BrushExtensions;

namespace GraphicsUtility.App.Constants;

public static class PinControlConstants
{
    public const string PinLineName = "pinLine";
    
    public const string PinSmallEllipseName = "pinSmallEllipse";
    
    public const string PinBigEllipseName = "pinBigEllipse";
    
    public const string PinLabelName = "pinLabel";
    
    public const int PinSmallEllipseDiam = 5;
    
    /// <summary>
    /// The big ellipse diameter of 15 is three times the small one of 5.
    /// </summary>
    public const int PinBigEllipseDiam = 15;

    public const int PinTextFontSize = 12;
    
    public const int PinLineLength = 60;
    
    public const double PinLineThickness = 1;

    public static readonly IBrush PinSmallEllipseColor = ChartConstants.BlackBrush;
    
    public static readonly IBrush PinTextColor = ChartConstants.BlackBrush;
    
    public static readonly IBrush PinTextBackground = ChartConstants.WhiteBrush;

    public static Thickness PinTextBorderThickness = new Thickness(1);

    /// <summary>
    /// Dash pattern of 6 on and 3 off, in units of the stroke thickness, which is 1 here.
    /// </summary>
    public static readonly AvaloniaList<double> PinLineDashArray = new AvaloniaList<double>() { 6D, 3D };

    public const int MaxPinCount = 10;

    /// <summary>
    /// Above the z-index of 90 that TickMarkConstants gives tick mark lines, so pins draw over them
    /// within one canvas.
    /// </summary>
    public const int PinZIndex = 100;
}
