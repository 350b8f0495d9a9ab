/*
 * Picks the data template for a journal entry from its kind, so log entries and instructions
 * render differently.
 */
using System.Windows;
using System.Windows.Controls;
using CalibrationCaseCommon.Logging;
using CalibrationCaseCommon.ViewModels.LoggingViewModels;

namespace CalibrationCaseCommon.Views.ViewHelper
{
    public class JournalTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var frameworkElement = container as FrameworkElement;
            var gridViewModel = item as JournalViewModel;

            if (gridViewModel == null)
                return null;

            // Alias kinds share values with the two main kinds, so Common or Calculat use the log
            // template and Information uses the instruction template.
            switch (gridViewModel.Kind)
            {
                case TypeCaseLog.Log:
                    // The resource is searched from the container upward through enclosing
                    // resources, and FindResource throws if the key is absent.
                    return (DataTemplate)frameworkElement.FindResource("LogJournalTemplate");
                case TypeCaseLog.Instruction:
                    return (DataTemplate)frameworkElement.FindResource("InstructionJournalTemplate");
                default:
                    return null;
            }
        }
    }
}
