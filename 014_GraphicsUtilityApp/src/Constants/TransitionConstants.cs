/*
 * Factories for the transitions used on stroke thickness and opacity; each call builds a new
 * object, so controls never share one instance.
 */
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Controls.Shapes;

namespace GraphicsUtility.App.Constants;

public static class TransitionConstants
{
    public static DoubleTransition GetDefaultStrokeThicknessTransition()
    {
        return new DoubleTransition
        {
            Property = Shape.StrokeThicknessProperty,
            Duration = System.TimeSpan.FromMilliseconds(1000),
            Delay = System.TimeSpan.FromMilliseconds(0),
        };
    }
    
    public static DoubleTransition GetDefaultOpacityTransition()
    {
        return new DoubleTransition
        {
            Property = Avalonia.Visual.OpacityProperty,
            Duration = System.TimeSpan.FromMilliseconds(500)
        };
    }
    
    /// <summary>
    /// Ten times faster than the default stroke thickness transition, 100 ms against 1000 ms, with
    /// a circular ease-in so the change starts slow and speeds up.
    /// </summary>
    public static DoubleTransition GetChartDataStrokeThicknessTransition()
    {
        return new DoubleTransition
        {
            Property = Shape.StrokeThicknessProperty,
            Duration = System.TimeSpan.FromMilliseconds(100),
            Delay = System.TimeSpan.FromMilliseconds(0),
            Easing = new CircularEaseIn()
        };
    }
}
