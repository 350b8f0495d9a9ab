/*
 * Maps a ButtonSize to the expand button's width: 10 for any size other than Small, and 7 for
 * Small, null or a value that isn't a ButtonSize.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using GraphicsUtility.App.Models.Enums;

namespace GraphicsUtility.App.TemplatedControls.ExpandButton.Converters;

public class ButtonSizeToWidthConverter : IValueConverter
{
    private const double smallBtnWidth = 7;
    private const double bigBtnWidth = 10;
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Null and foreign values are grouped with Small, so an unset or mistyped binding still
        // gets the narrower width.
        if(value is null || value is not ButtonSize || (value is ButtonSize && (ButtonSize)value is ButtonSize.Small))
        {
            return smallBtnWidth;
        }

        return bigBtnWidth;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        string.Empty;
}
