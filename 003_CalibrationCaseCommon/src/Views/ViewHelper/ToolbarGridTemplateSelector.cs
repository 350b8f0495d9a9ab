/*
 * Chooses a toolbar item's data template from the runtime type of its view model, covering
 * buttons, check items, text and split items.
 */
using System.Windows;
using System.Windows.Controls;
using CalibrationCaseCommon.ViewModels.ToolbarGridViewModels;

namespace CalibrationCaseCommon.Views.ViewHelper
{
    public class ToolbarGridTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var frameworkElement = container as FrameworkElement;

            // The type checks run in order, and the first match wins. If one of these view models
            // derives from another, the earlier check takes it.
            if (item is ToolButtonViewModel)
                return (DataTemplate)frameworkElement.FindResource("ToolGridButtonTemplate");

            if (item is ToolCheckedViewModel)
                return (DataTemplate)frameworkElement.FindResource("ToolGridCheckedTemplate");

            if (item is ToolTextViewModel)
                return (DataTemplate)frameworkElement.FindResource("ToolGridTextTemplate");

            if (item is ToolSplitViewModel)
                return (DataTemplate)frameworkElement.FindResource("ToolGridSplitTemplate");

            // Any other item gets no template here, so WPF falls back to its default presentation.
            return null;

        }
     
    }
}
