/*
 * Turns a calibration status view model into display text for a WPF binding, choosing a localized
 * resource string for each status. It derives from MarkupExtension and ProvideValue returns the
 * same instance, so XAML can use it inline as a converter without declaring it as a resource.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using CalibrationCaseCommon.Properties;
using CalibrationCaseCommon.ViewModels.GridViewModel;


namespace CalibrationCaseCommon.Converters
{
    public class CalibrationStatusConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var g = value as CalibrationStatusViewModel;

            if (g != null)
            {
                // Alias names in CalibrationStatus share values with the five main members, so for
                // example Ok and Calibrated both reach the Written case.
                switch (g.Status)
                {
                    case CalibrationStatus.Empty:
                        return Resources.CalibrationStatusEmpty_Txt;
                    case CalibrationStatus.InFixation:
                        // The fixation text is a format string, and the current point number fills
                        // its placeholder.
                        return string.Format(Resources.CalibrationStatusFixation_Txt, g.PointNumber);
                    case CalibrationStatus.Calculated:
                        return Resources.CalibrationStatusCalculated_Txt;
                    case CalibrationStatus.Written:
                        return Resources.CalibrationStatusWritten_Txt;
                    case CalibrationStatus.Error:
                        return Resources.CalibrationStatusError_Txt;    
                    default:
                        break;

                }
            }
            // Input that is not a status view model, or a status with no case, is returned
            // unchanged.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
