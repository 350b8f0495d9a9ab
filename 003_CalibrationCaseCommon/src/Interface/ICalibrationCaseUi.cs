/*
 * Groups the UI services of a calibration case: notifications, message boxes, dispatcher and case
 * logger. InitServuceUi receives the first three, while the logger is only exposed.
 */
using DevExpress.Mvvm;
using CalibrationUtilityTool.CommonResources.CustomMessageBox;

namespace CalibrationCaseCommon.Interface
{
    public interface ICalibrationCaseUi
    {
        void InitServuceUi(INotificationService notification, ICustomMessageBoxService messageBox, IDispatcherService dispatcher);
        INotificationService NotificationService { get; }
        ICustomMessageBoxService MessageBoxService { get; }
        ICaseLogger CaseLogger { get; }
        IDispatcherService DispatcherService { get; }
        void ShowNotification(object viewModel);

    }
}
