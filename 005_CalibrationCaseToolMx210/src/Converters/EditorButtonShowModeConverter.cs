/*
 * Maps a boolean to a DevExpress editor button show mode for XAML bindings, and returns itself as
 * a markup extension so it can be used inline without declaring it as a resource.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Xpf.Grid;

namespace CalibrationCaseToolMx210.Converters
{
    public class EditorButtonShowModeConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case bool o:
                    // True shows the button always and false only while the cell editor is open;
                    // null or any non-bool value falls to the default, which also shows it always.
                    return o ? EditorButtonShowMode.ShowAlways : EditorButtonShowMode.ShowOnlyInEditor;
                default:
                    return EditorButtonShowMode.ShowAlways;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
