using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using WatchCommonAccessLibrary;

namespace WatchModule.DevExpressControls.Converters
{
    public class DecimalConverter : IValueConverter
    {
        /// <summary>
        /// Shows an IValue's ModelValue as text and parses edited text back into a SimpleValue
        /// holding a decimal, accepting either comma or dot as the decimal separator.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not an IValue throws an InvalidCastException here.
            return ((IValue) value).ModelValue.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Every comma and dot becomes the invariant dot before parsing. For example, "1,5"
                // under a comma culture becomes "1.5" and gives 1.5, while "1.234,5" becomes
                // "1.234.5", fails to parse and lands in the catch.
                return new SimpleValue(decimal.Parse(value.ToString().Replace(culture.NumberFormat.NumberDecimalSeparator[0], CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0])
                        .Replace(',', CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0])
                        .Replace('.', CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0]), CultureInfo.InvariantCulture));
            }
            catch (Exception e)
            {
                // Text that does not parse is reported as a conversion error and not written back.
                return DependencyProperty.UnsetValue;
            }
        }
    }
}
