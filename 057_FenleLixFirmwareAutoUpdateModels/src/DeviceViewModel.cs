using Configurer.CommonObjects.ProjectClasses;

namespace FenleLix.FirmwareAutoUpdateModels
{
    /// <summary>
    /// A device taking part in the firmware update; the wizard steps reach its name and its
    /// communication through Device.
    /// </summary>
    public class DeviceViewModel
    {
        public DeviceViewModel(Device device)
        {
            Device = device;
        }

        public Device Device { get; }
    }
}
