/*
 * One-way binding converter that turns a device count into an is-empty flag.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace GraphicsUtility.App.Converters;

public class IsDevicesEmptyConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A null or non-int value counts as empty, so only a nonzero int returns false: 3 gives
        // false and 0 gives true.
        if (value is not int count) 
        {
            return true;
        }

        return count == 0 ? true : false;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // won't be used in one way binding
        return true;
    }
}
