using System.Collections.Generic;
using System.Threading.Tasks;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.Services.FirmwareServices;

namespace Configurer.CommonObjects.Services
{
    public interface IFirmwareUpdateService : IDeviceService
    {
        string UpdateInfoMessage { get; }
        /// <summary>
        /// Settable, unlike UpdateInfoMessage, so the text shown after an update can be changed.
        /// </summary>
        string UpdateFinalMessage { get; set; }
        IEnumerable<AdditionalUpdateServiceCommand> AdditionalCommands { get; }
        /// <summary>
        /// Two update paths: loading firmware from a file, or choosing among listed firmware
        /// contents.
        /// </summary>
        IFirmwareFileUpdate FileFirmwareUpdate { get; }
        IFirmwareContentUpdate ContentFirmwareUpdate { get; }

        /// <summary>
        /// True if communication have feature to report progress during update. 
        /// Required for any long process like firmware update, external flash memory erase.
        /// </summary>
        bool IsUpdateProgressReportable { get; }
        /// <summary>
        /// progress may be null. It is worth passing only when IsUpdateProgressReportable is true.
        /// </summary>
        Task<bool> UpdateFirmware(System.IProgress<int> progress = null);

    }
}
