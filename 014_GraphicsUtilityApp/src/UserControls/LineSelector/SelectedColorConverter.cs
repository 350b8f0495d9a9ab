/*
 * Turns colour text into a solid brush, giving black when the value is null, empty or whitespace;
 * converting back always yields an empty string.
 */
using System.Globalization;
using Avalonia.Data.Converters;
using Avalonia.Media;

namespace GraphicsUtility.App.UserControls.LineSelector;

public class SelectedColorConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        string defaultColor = "#000000";
        Color color = Color.Parse(defaultColor);

        if (string.IsNullOrWhiteSpace(value?.ToString()))
        {
            return new SolidColorBrush(color);
        }

        // Unreadable colour text makes Color.Parse throw; only blank input falls back to black.
        color = Color.Parse(value.ToString() ?? defaultColor);
        return new SolidColorBrush(color);
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        return string.Empty;
    }
}
