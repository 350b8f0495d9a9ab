/*
 * Two-way binding converter that negates a bool in both directions and passes null through as
 * null.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace GraphicsUtility.App.Converters;

public class ReverseBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The cast accepts only null or a bool, and any other value makes it throw, whereas
        // ConvertBack returns null for such input.
        var valueBool = (bool?)value;
        if (valueBool is null)
        {
            return null;
        }
        return !valueBool;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not bool valueBool)
        {
            return null;
        }
        return !valueBool;
    }
}
