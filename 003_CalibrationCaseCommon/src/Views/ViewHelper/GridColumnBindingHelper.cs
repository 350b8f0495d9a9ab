/*
 * Attached properties let XAML give a DevExpress grid column its binding, or an element its Tag
 * binding, as a plain path string. Each property's change callback builds the Binding from that
 * string when the value is set.
 */
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Grid;

namespace CalibrationCaseCommon.Views.ViewHelper
{
    public class GridColumnBindingHelper
    {
        /// <summary>
        /// Each new value replaces the column's Binding with a two-way binding on that path, so
        /// edits in the cell flow back to the row object. The target must be a GridColumn, or the
        /// cast throws.
        /// </summary>
        public static readonly DependencyProperty ColumnBindingProperty =
            DependencyProperty.RegisterAttached(
                "ColumnBinding",
                typeof(string),
                typeof(GridColumnBindingHelper),
                new PropertyMetadata(null, (d, e) =>
                {
                    ((GridColumn) d).Binding = new Binding((string)e.NewValue) {Mode = BindingMode.TwoWay};
                })
            );
        public static string GetColumnBinding(DependencyObject obj)
        {
            return (string)obj.GetValue(ColumnBindingProperty);
        }
        public static void SetColumnBinding(DependencyObject obj, string value)
        {
            obj.SetValue(ColumnBindingProperty, value);
        }



        /// <summary>
        /// The callback runs only when the value changes, so setting the same path twice creates no
        /// new binding.
        /// </summary>
        public static readonly DependencyProperty TagBindingProperty =
           DependencyProperty.RegisterAttached(
           "TagBinding",
           typeof(string),
           typeof(GridColumnBindingHelper),
           new PropertyMetadata(
           null,
            (d, e) =>
            {
                // A null or empty path is ignored, so clearing this property leaves any Tag
                // binding already in place.
                if (string.IsNullOrEmpty(e.NewValue as string))
                    return;
                BindingOperations.SetBinding(d, FrameworkElement.TagProperty, new Binding((string)e.NewValue));
            })
            );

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
