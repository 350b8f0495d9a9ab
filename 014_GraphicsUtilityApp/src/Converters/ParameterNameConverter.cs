/*
 * Binding converter that formats a parameter name for display by passing it through the
 * AppendGapToDot string extension.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using GraphicsUtility.App.Extensions;

namespace GraphicsUtility.App.Converters;

public class ParameterNameConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A null or non-string value becomes an empty string and never reaches the extension.
        var paramName = value as string;
        return paramName is null
            ? string.Empty
            : paramName.AppendGapToDot();
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => string.Empty;
}
