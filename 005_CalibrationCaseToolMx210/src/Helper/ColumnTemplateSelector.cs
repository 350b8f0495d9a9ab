/*
 * Picks a column's template by appending "ColumnTemplate" to the column view model's Settings
 * value (Combobox gives "ComboboxColumnTemplate") and looking that key up from the container
 * upward.
 */
using System.Windows;
using System.Windows.Controls;
using CalibrationCaseToolMx210.ViewModels.Additional.CalibrationGrid;

namespace CalibrationCaseToolMx210.Helper
{
    public class ColumnTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var uelm = container as FrameworkElement;

            var model = item as CGridColumnViewModel;

            var settings = model?.Settings;

            string key = $"{settings}ColumnTemplate";

            return (DataTemplate) uelm.FindResource(key);
        }
    }
}
