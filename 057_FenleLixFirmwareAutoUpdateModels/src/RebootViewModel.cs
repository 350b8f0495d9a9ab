using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Configurer.CommonObjects.Services;
using DevExpress.Mvvm;
using Jalmenex.Common.Tools.Logging;

namespace FenleLix.FirmwareAutoUpdateModels
{
    /// <summary>
    /// Reboots devices after their firmware update, one after another in list order. A device is
    /// rebooted through its communication: the commands that its firmware update service lists
    /// (AdditionalCommands) are run; a device without that service is skipped.
    /// </summary>
    public class RebootViewModel
    {
        private readonly List<DeviceViewModel> _devices;
        private readonly INotificationService _notificationService;

        protected RebootViewModel(List<DeviceViewModel> devices, INotificationService notificationService)
        {
            _devices = devices;
            _notificationService = notificationService;
        }

        public static RebootViewModel Create(List<DeviceViewModel> devices, INotificationService notificationService)
        {
            return new RebootViewModel(devices, notificationService);
        }

        /// <summary>
        /// A failed command does not stop the others; it is reported with its own error title and
        /// message (the DevExpress INotificationService stand-in has no member to show it, so the
        /// report goes to the program log).
        /// </summary>
        public async Task Reboot()
        {
            foreach (var device in _devices)
            {
                var updateService = device.Device.DeviceCommunication?.GetService<IFirmwareUpdateService>();
                if (updateService?.AdditionalCommands == null)
                    continue;

                foreach (var command in updateService.AdditionalCommands)
                {
                    try
                    {
                        await command.Command();
                    }
                    catch (Exception e)
                    {
                        JalmenexLogging.LogErrorException(GetType(), nameof(Reboot), command.ErrorTitle, command.ErrorMessage, e);
                    }
                }
            }
        }
    }
}
