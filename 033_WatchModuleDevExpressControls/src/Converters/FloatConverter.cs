using System;
using System.Windows;
using System.Windows.Data;
using WatchCommonAccessLibrary;

namespace WatchModule.DevExpressControls.Converters
{
    public class FloatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IValue floatValue = (IValue) value;
            try
            {
                // Unboxing throws when ModelValue is null or not a Single, so the catch returns
                // the raw value.
                if (Single.IsNaN((Single) floatValue?.ModelValue))
                {
                    return "NaN";
                }
            }
            catch (Exception)
            {
                return floatValue?.ModelValue;
            }
            return floatValue?.ModelValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Both comma and point become the invariant point, so "1,5" and "1.5" both parse
                // as 1.5. Group separators are turned into points too, so "1,234.5" fails and is
                // rejected.
                return new SimpleValue(float.Parse(value.ToString().Replace(culture.NumberFormat.NumberDecimalSeparator[0],
                    System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0])
                    .Replace(',',
                        System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0])
                    .Replace('.',
                        System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0]),
                    System.Globalization.CultureInfo.InvariantCulture));
            }
            catch (Exception)
            {
                // Null, empty or unparsable text is reported as a conversion error and not written
                // back.
                return DependencyProperty.UnsetValue;
            }

        }
    }
}
