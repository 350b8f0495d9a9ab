/*
 * Chooses a border brush from bound values: the fixed default colour when the first and last
 * values have the same string form, and a transparent brush otherwise.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Avalonia.Data.Converters;
using Avalonia.Media;

namespace GraphicsUtility.App.TemplatedControls.ColorPicker
{
    public class ColorBorderBrushConverter : IMultiValueConverter
    {
        public object Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
        {
            const string defaultColor = "#c1e0ff";

            // Null values and an empty list both become empty strings, so they count as a match.
            var lastColor = values.LastOrDefault()?.ToString() ?? string.Empty;
            var firstColor = values.FirstOrDefault()?.ToString() ?? string.Empty;

            return lastColor.Equals(firstColor)
                ? new SolidColorBrush(Color.Parse(defaultColor))
                : new SolidColorBrush(Color.Parse("Transparent"));
        }
    }
}
