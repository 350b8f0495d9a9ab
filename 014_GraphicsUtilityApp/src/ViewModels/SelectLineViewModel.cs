/*
 * Describes one line-style choice as a number, stroke thickness and dash pattern, held in plain
 * properties without change notification.
 */
using Avalonia.Media;
using Avalonia.Collections;

namespace GraphicsUtility.App.ViewModels
{
    public class SelectLineViewModel : ViewModelBase
    {
        public int Number { get; set; }

        public double StrokeThickness { get; set; }

        public AvaloniaList<double> StrokeDashArray { get; set; } = new AvaloniaList<double>();
    }
}
