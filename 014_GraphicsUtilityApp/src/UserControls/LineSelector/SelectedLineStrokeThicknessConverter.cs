/*
 * Maps a line number bound from the view to the stroke thickness of the matching entry in
 * ParameterConstants.LineDefinitions, so a preview can draw the chosen line width. Conversion runs
 * one way only.
 */
using Avalonia.Data.Converters;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.ViewModels;
using System;
using System.Globalization;
using System.Linq;

namespace GraphicsUtility.App.UserControls.LineSelector
{
    public class SelectedLineStrokeThicknessConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var line = ParameterConstants.DefaultLine;

            // A null or non-int value, or a number with no matching definition, falls back to
            // DefaultLine, so a thickness is always returned.
            if (value != null && value is int)
            {
                line = ParameterConstants.LineDefinitions.FirstOrDefault(l => l.Number == (int)value) ?? line;
            }

            return line.StrokeThickness;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
