/*
 * Converts between an IEnumeration and its selected key/value pair for a selector control.
 * Deriving from DependencyObject lets SourceValue be bound in XAML, and ConvertBack writes the
 * chosen pair into that bound enumeration rather than building a new one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using WatchCommonAccessLibrary;

namespace WatchModule.DevExpressControls.Converters
{
    public class EnumConverter : DependencyObject, IValueConverter
    {
        public IEnumeration SourceValue
        {
            get 
            { 
                return (IEnumeration)GetValue(SourceValueProperty); 
            }
            set 
            { 
                SetValue(SourceValueProperty, value); 
            }
        }

        public static DependencyProperty SourceValueProperty =
            DependencyProperty.Register("SourceValue", typeof(IEnumeration), typeof(EnumConverter));

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything that is not an IEnumeration, including null, converts to null.
            return (value as IEnumeration)?.SelectedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a KeyValuePair<int, string> counts as a selection; any other value sends null
            // back to the source.
            if (!(value is KeyValuePair<int, string>))
                return null;

            var selectedValue = (KeyValuePair<int, string>) value;
            // SourceValue must already be set, or this throws. The same instance is changed in
            // place and returned.
            SourceValue.SelectedValue = selectedValue;
            return SourceValue;
        }
    }
}
