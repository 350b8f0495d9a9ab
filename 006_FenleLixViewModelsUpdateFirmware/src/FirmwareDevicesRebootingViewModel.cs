/*
 * Shows the devices to reboot after a firmware update, each ticked at first, and keeps
 * IsReadyForRebooting true while at least one device is ticked and no reboot is running.
 * Initialize fills DevicesToReboot, and the CollectionChanged handler hooks each item's
 * PropertyChanged so that ticking or unticking recomputes the flag. Reboot hands the ticked
 * devices to RebootViewModel and awaits it, then replaces the parent's content with the completion
 * step. Cancel closes the parent's dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using FenleLix.FirmwareAutoUpdateModels;
using UIThemes;

namespace FenleLix.ViewModels.UpdateFirmwareViewModels
{
    [POCOViewModel]
    public class FirmwareDevicesRebootingViewModel : BaseFirmwareUpdateViewModel
    {
        public Bitmap Exclamation { get { return Icons32Pixel.Exclamation; } }

        private bool _isReadyForRebooting;
        private bool _isRebooting;
        public virtual bool IsReadyForRebooting
        {
            get => _isReadyForRebooting;
            set
            {
                _isReadyForRebooting = value;
                this.RaisePropertyChanged(vm => vm.IsReadyForRebooting);
            }
        }

        public virtual ObservableCollection<DeviceToUpdate> DevicesToReboot { get; set; }

        /// <summary>
        /// The constructor is protected, so instances come from Create; the parent is set before
        /// Initialize runs.
        /// </summary>
        protected FirmwareDevicesRebootingViewModel(FirmwareUpdaterViewModel parentViewModel, IReadOnlyList<DeviceViewModel> devicesToReboot)
        {
            AllowClose = true;
            ParentViewModel = parentViewModel;
            Initialize(devicesToReboot);
        }


        public static FirmwareDevicesRebootingViewModel Create(FirmwareUpdaterViewModel parentViewModel, IReadOnlyList<DeviceViewModel> devicesToReboot)
        {
            // ViewModelSource.Create builds the DevExpress POCO proxy around the protected
            // constructor, which is why the class carries the POCOViewModel attribute.
            return ViewModelSource.Create(() => new FirmwareDevicesRebootingViewModel(parentViewModel, devicesToReboot));
        }

        private void Initialize(IReadOnlyList<DeviceViewModel> devicesToReboot)
        {
            DevicesToReboot = new ObservableCollection<DeviceToUpdate>();
            // This is subscribed before the loop so that each Add below raises CollectionChanged
            // and hooks that item's PropertyChanged.
            DevicesToReboot.CollectionChanged += OnCollectionChanged;
            foreach (var device in devicesToReboot)
            {
                // Every device starts ticked, and its label joins the device name and its
                // communication AdditionalInfo with one space.
                DevicesToReboot.Add(new DeviceToUpdate { IsChecked = true, DeviceInfo = device.Device.DeviceName + " " + device.Device.DeviceCommunication.AdditionalInfo, DeviceViewModel = device });
            }
            // With an empty input list nothing is ticked, so the flag starts false.
            IsReadyForRebooting = DevicesToReboot != null && DevicesToReboot.Any(device => device.IsChecked);
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Items_CollectionChanged(e);
        }

        private void Items_CollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Removed items are unhooked and added items hooked, so only current members drive the
            // flag; the foreach casts each item to INotifyPropertyChanged, so items must implement
            // it.
            if (e.OldItems != null)
            {
                foreach (INotifyPropertyChanged item in e.OldItems)
                    item.PropertyChanged -= Item_PropertyChanged;
            }

            if (e.NewItems != null)
            {
                foreach (INotifyPropertyChanged item in e.NewItems)
                    item.PropertyChanged += Item_PropertyChanged;
            }
        }
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Outside a running reboot, any property change on any item recomputes the flag. It is
            // true while at least one device is ticked.
            if (_isRebooting)
                return;
            IsReadyForRebooting = DevicesToReboot != null && DevicesToReboot.Any(device => device.IsChecked);
        }

        public async void Reboot()
        {
            // Setting this first stops Item_PropertyChanged from turning the flag back on while
            // the reboot is awaited.
            _isRebooting = true;
            IsReadyForRebooting = false;
            // Only ticked devices are passed, as a list taken at this moment, together with the
            // notification service of the parent's parent; the method resumes here after that
            // reboot finishes.
            await RebootViewModel.Create(DevicesToReboot.Where(device => device.IsChecked).Select(device => device.DeviceViewModel).ToList(), ParentViewModel.ParentViewModel.NotificationService).Reboot();
            _isRebooting = false;
            IsReadyForRebooting = true;
            // After the reboot, the dialog moves on to the completion step.
            ParentViewModel.FirmwareUpdateContentControl = FirmwareUpdatingCompletionViewModel.Create(ParentViewModel);
        }
        public void Cancel()
        {
            Close();
        }

        /// <summary>
        /// This reaches the dialog that hosts the parent through its ICurrentDialogService, cast to
        /// ICurrentWindowService.
        /// </summary>
        private void Close()
        {
            ((ICurrentWindowService)ParentViewModel.GetService<ICurrentDialogService>()).Close();
        }
    }
}
