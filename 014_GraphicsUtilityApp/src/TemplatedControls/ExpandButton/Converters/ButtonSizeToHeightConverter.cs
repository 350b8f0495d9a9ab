/*
 * Maps a ButtonSize to the expand button's height: 19 for any size other than Small, and 12 for
 * Small, null or a value that isn't a ButtonSize.
 */
using System;
using System.Globalization;
using Avalonia.Data.Converters;
using GraphicsUtility.App.Models.Enums;

namespace GraphicsUtility.App.TemplatedControls.ExpandButton.Converters;

public class ButtonSizeToHeightConverter : IValueConverter
{
    private const double smallBtnHeight = 12;
    private const double bigBtnHeight = 19;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Null and foreign values are grouped with Small, so an unset or mistyped binding still
        // gets the smaller height.
        if(value is null || value is not ButtonSize || (value is ButtonSize && (ButtonSize)value is ButtonSize.Small))
        {
            return smallBtnHeight;
        }

        return bigBtnHeight;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        string.Empty;
}
