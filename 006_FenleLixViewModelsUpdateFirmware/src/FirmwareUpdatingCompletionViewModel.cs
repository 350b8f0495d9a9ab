/*
 * This is the closing step of the firmware update dialog, created through ViewModelSource around a
 * protected constructor. It allows closing and keeps the parent view model so that Ok can close
 * the parent's dialog.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using UIThemes;

namespace FenleLix.ViewModels.UpdateFirmwareViewModels
{
    [POCOViewModel]
    public class FirmwareUpdatingCompletionViewModel : BaseFirmwareUpdateViewModel
    {
        protected FirmwareUpdatingCompletionViewModel(FirmwareUpdaterViewModel parentViewModel)
        {
            AllowClose = true;
            ParentViewModel = parentViewModel;
        }

        public static FirmwareUpdatingCompletionViewModel Create(FirmwareUpdaterViewModel parentViewModel)
        {
            return ViewModelSource.Create(() => new FirmwareUpdatingCompletionViewModel(parentViewModel));
        }

        /// <summary>
        /// Ok casts the parent's ICurrentDialogService to ICurrentWindowService and closes that
        /// window.
        /// </summary>
        public void Ok()
        {
            ((ICurrentWindowService)ParentViewModel.GetService<ICurrentDialogService>()).Close();
        }
    }
}
