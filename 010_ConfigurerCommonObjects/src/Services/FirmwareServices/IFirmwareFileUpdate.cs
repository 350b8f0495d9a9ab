using System.Collections.Generic;

namespace Configurer.CommonObjects.Services.FirmwareServices
{
    public interface IFirmwareFileUpdate
    {
        /// <summary>
        /// A file dialog filter string. AllowedFileFormats holds only bare extensions.
        /// </summary>
        string FileFormatFilter { get; }
        /// <summary>
        /// Could be no more than 2. Only file extensions, such as "*.bin", "*.par" and NOT "File of type (*.bin)"
        /// </summary>
        IReadOnlyList<string> AllowedFileFormats { get; }
        string FilePath { get; set; }
    }
}
