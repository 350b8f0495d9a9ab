/*
 * Attached properties that let XAML give bindings as plain path strings: ColumnBinding turns the
 * string into a two-way binding on a DevExpress grid column, and TagBinding binds the element's
 * Tag to the path. Both work only in their change callbacks, so a binding is created when the
 * string is set or changed.
 */
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Data;

namespace CalibrationCaseToolMx210.Helper
{
    public class GridColumnBindingHelper
    {
        /// <summary>
        /// The callback casts the target to GridColumn, so this property is meant only for grid
        /// columns.
        /// </summary>
        public static readonly DependencyProperty ColumnBindingProperty =
        DependencyProperty.RegisterAttached("ColumnBinding", typeof(string),
        typeof(GridColumnBindingHelper), new PropertyMetadata(null,
        (d, e) => ((GridColumn)d).Binding = new Binding((string)e.NewValue) { Mode = BindingMode.TwoWay }));

        public static string GetColumnBinding(DependencyObject obj)
        {
            return (string)obj.GetValue(ColumnBindingProperty);
        }

        public static void SetColumnBinding(DependencyObject obj, string value)
        {
            obj.SetValue(ColumnBindingProperty, value);
        }

        public static readonly DependencyProperty TagBindingProperty =
        DependencyProperty.RegisterAttached("TagBinding", typeof(string),
        typeof(GridColumnBindingHelper), new PropertyMetadata(null, TagBindingEventHandler));

        private static void TagBindingEventHandler(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null or empty path leaves any existing Tag binding in place rather than clearing
            // it.
            if (string.IsNullOrEmpty(e.NewValue as string))
                return;

            BindingOperations.SetBinding(
                d,
                FrameworkElement.TagProperty, new Binding((string)e.NewValue));
        }

        public static string GetTagBinding(DependencyObject obj)
        {
            return (string)obj.GetValue(TagBindingProperty);
        }

        public static void SetTagBinding(DependencyObject obj, string value)
        {
            obj.SetValue(TagBindingProperty, value);
        }
    }
}
