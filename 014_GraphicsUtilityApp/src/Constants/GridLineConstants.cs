/*
 * Three tiers of grid line pens that share one light grey color and differ in alpha and thickness:
 * 100 and 1, 200 and 1.2, 255 and 1.8.
 */
using Avalonia.Media;

namespace GraphicsUtility.App.Constants;

public static class GridLineConstants
{
    private const double SmallGriLinePenThickness = 1D;
    
    private const double MediumGriLinePenThickness = 1.2D;
    
    private const double BoldGriLinePenThickness = 1.8D;

    /// <summary>
    /// Static fields initialize in textual order, so these brushes must stay above the pens, or the
    /// pens would get null brushes.
    /// </summary>
    private static readonly Avalonia.Media.Brush SmallGriLineColor = new SolidColorBrush(Color.FromArgb(100, 240, 240, 240), SmallGriLinePenThickness);
    
    private static readonly Avalonia.Media.Brush MediumGriLineColor = new SolidColorBrush(Color.FromArgb(200, 240, 240, 240), SmallGriLinePenThickness);
    
    private static readonly Avalonia.Media.Brush BoldGriLineColor = new SolidColorBrush(Color.FromArgb(255, 240, 240, 240), SmallGriLinePenThickness);

    public static readonly Avalonia.Media.Pen SmallGriLinePen = new Pen(SmallGriLineColor, SmallGriLinePenThickness);
    
    public static readonly Avalonia.Media.Pen MediumGriLinePen = new Pen(MediumGriLineColor, MediumGriLinePenThickness);
    
    public static readonly Avalonia.Media.Pen BoldGriLinePen = new Pen(BoldGriLineColor, BoldGriLinePenThickness);
}
