/*
 * Passes an IValue's ModelValue to the binding target unchanged, and wraps edited values back into
 * a SimpleValue, with no date-specific conversion either way.
 */
using System;
using System.Windows.Data;
using WatchCommonAccessLibrary;

namespace WatchModule.DevExpressControls.Converters
{
    public class DateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((IValue)value).ModelValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new SimpleValue(value);
        }
    }
}
