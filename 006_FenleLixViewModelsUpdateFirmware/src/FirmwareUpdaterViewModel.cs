using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;

namespace FenleLix.ViewModels.UpdateFirmwareViewModels
{
    /// <summary>
    /// The view model that opens the firmware update wizard; the wizard shows notifications
    /// through its service.
    /// </summary>
    public interface IFirmwareUpdaterParentViewModel
    {
        INotificationService NotificationService { get; }
    }

    /// <summary>
    /// The firmware update wizard: shows one step at a time in FirmwareUpdateContentControl; a
    /// step moves the wizard on by setting it. Made through ViewModelSource, so the steps get the
    /// dialog service registered by its view (GetService).
    /// </summary>
    [POCOViewModel]
    public class FirmwareUpdaterViewModel
    {
        protected FirmwareUpdaterViewModel(IFirmwareUpdaterParentViewModel parentViewModel)
        {
            ParentViewModel = parentViewModel;
        }

        public static FirmwareUpdaterViewModel Create(IFirmwareUpdaterParentViewModel parentViewModel)
        {
            return ViewModelSource.Create(() => new FirmwareUpdaterViewModel(parentViewModel));
        }

        public IFirmwareUpdaterParentViewModel ParentViewModel { get; }

        public virtual BaseFirmwareUpdateViewModel FirmwareUpdateContentControl { get; set; }
    }
}
