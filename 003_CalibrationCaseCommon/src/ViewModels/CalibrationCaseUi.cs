using CalibrationCaseCommon.Interface;
using CalibrationUtilityTool.CommonResources.CustomMessageBox;
using CalibrationUtilityTool.CommonResources.ViewModel;
using CalibrationUtilityTool.Config.Logging;
using DevExpress.Mvvm;

namespace CalibrationCaseCommon.ViewModels
{
    /// <summary>
    /// Службы интерфейса модуля калибровки и журнал. The services come from the main view once it
    /// is loaded (InitServuceUi).
    /// </summary>
    public class CalibrationCaseUi : ICalibrationCaseUi
    {
        public CalibrationCaseUi(INotificationService notification, ICustomMessageBoxService messageBox, ICaseLogger caseLogger, IDispatcherService dispatcher)
        {
            NotificationService = notification;
            MessageBoxService = messageBox;
            CaseLogger = caseLogger;
            DispatcherService = dispatcher;
        }

        public void InitServuceUi(INotificationService notification, ICustomMessageBoxService messageBox, IDispatcherService dispatcher)
        {
            NotificationService = notification;
            MessageBoxService = messageBox;
            DispatcherService = dispatcher;
        }

        public INotificationService NotificationService { get; private set; }
        public ICustomMessageBoxService MessageBoxService { get; private set; }
        public ICaseLogger CaseLogger { get; }
        public IDispatcherService DispatcherService { get; private set; }

        /// <summary>
        /// The notification is written to the program log; the DevExpress INotificationService
        /// stand-in has no member to show it.
        /// </summary>
        public void ShowNotification(object viewModel)
        {
            var notification = viewModel as NotificationViewModel;
            JalmenexLogging.LogWarnMessage(GetType(), nameof(ShowNotification), notification?.Title, notification?.Text ?? viewModel?.ToString());
        }
    }
}
