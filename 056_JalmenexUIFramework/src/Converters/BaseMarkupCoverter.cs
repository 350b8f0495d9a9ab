using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Jalmenex.UI.Framework.Converters
{
    /// <summary>
    /// Конвертер, который можно указать в XAML как расширение разметки ({conv:IntConverter});
    /// все ссылки получают один экземпляр.
    /// </summary>
    public abstract class BaseMarkupCoverter<T> : MarkupExtension, IValueConverter where T : class, new()
    {
        private static T _converter;

        protected BaseMarkupCoverter()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return _converter ?? (_converter = new T());
        }

        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
