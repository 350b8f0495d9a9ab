/*
 * Names for the selection area and its start and end labels, plus its background, border, border
 * thickness and label font settings.
 */
using Avalonia;
using Avalonia.Media;
using static GraphicsUtility.App.Extensions.BrushExtensions;

namespace GraphicsUtility.App.Constants;

public static class SelectionAreaConstants
{    
    public const string Name = "selectionArea";
    
    public const string StartLabelName = "selectionAreaStartLabel";
    
    public const string EndLabelName = "selectionAreaEndLabel";

    public static readonly IBrush Background = ParseBrush("rgb(240, 255, 255)");

    public static readonly IBrush Border = ParseBrush("rgb(137, 207, 240)");

    /// <summary>
    /// A uniform 2 on all four sides, which is what the single-value Thickness constructor
    /// produces.
    /// </summary>
    public static readonly Thickness Thickness = new Thickness(2);

    public const double FontSize = 9;

    public static readonly IBrush FontColor = ParseBrush("rgb(0,0,0)");
}
