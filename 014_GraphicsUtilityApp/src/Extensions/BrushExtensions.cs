/*
 * Parses a colour string into a new solid brush using Avalonia's Color.Parse.
 */
using Avalonia.Media;

namespace GraphicsUtility.App.Extensions; 

public static class BrushExtensions
{
    public static SolidColorBrush ParseBrush(string color) => new(Color.Parse(color));
}
