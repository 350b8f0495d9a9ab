/*
 * Maps a line number bound from the view to the dash pattern of the matching entry in
 * ParameterConstants.LineDefinitions, so a preview can draw the chosen line style. Conversion runs
 * one way only.
 */
using Avalonia.Data.Converters;
using GraphicsUtility.App.Constants;
using System;
using System.Globalization;
using System.Linq;

namespace GraphicsUtility.App.UserControls.LineSelector
{
    public class SelectedLineStrokeDashArrayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var line = ParameterConstants.DefaultLine;

            // A null or non-int value, or a number with no matching definition, falls back to
            // DefaultLine, so a dash pattern is always returned.
            if (value != null && value is int)
            {
                line = ParameterConstants.LineDefinitions.FirstOrDefault(l => l.Number == (int)value) ?? line;
            }

            return line.StrokeDashArray;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
