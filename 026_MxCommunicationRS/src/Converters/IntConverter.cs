/*
 * Turns a bound value into text and parses text back to an int, with empty text falling back to 1.
 */
using System;
using System.Globalization;
using System.Windows.Markup;
using Jalmenex.UI.Framework.Converters;

namespace MxCommunicationRS.Converters
{
    public class IntConverter : BaseMarkupCoverter<IntConverter>
    {
        public IntConverter() : base()
        {
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToString();
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Empty input, such as a cleared field, yields 1 instead of failing to parse; "12"
            // yields 12.
            if (string.IsNullOrEmpty(value.ToString()))
            {
                return 1;
            }
            return int.Parse(value.ToString());
        }
    }
}
