using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using CommonFileConfigurationCommunication.Communications.Loaders;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.Services;
using Configurer.CommonObjects.Services.FirmwareServices;
using FenleLix.Localization.Properties;
using Jalmenex.Configuration;

namespace CommonFileConfigurationCommunication.Services.Firmware
{
    /// <summary>
    /// Firmware update from a local updater file run by the loader. The info file (in the local
    /// firmware configs folder) names the updater file in the firmware folder; the user may pick
    /// another file.
    /// </summary>
    [DataContract(IsReference = true)]
    public class FirmwareLocalUpdateService : IFirmwareUpdateService, IDeviceService, ICommunicationRequiredService, IFirmwareFileUpdate
    {
        [DataMember] private readonly string _infoFileName;
        [DataMember] private readonly Pr200Loader _loader;

        public FirmwareLocalUpdateService(string infoFileName, Pr200Loader loader)
        {
            _infoFileName = infoFileName;
            _loader = loader;
            FilePath = ReadUpdaterPath(infoFileName);
        }

        public string Name => nameof(FirmwareLocalUpdateService);

        public ILoader Loader => _loader;

        public string UpdateInfoMessage => Resources.ConfigurationProtocol_FirmwareUpdateConfirmationInfo;

        public string UpdateFinalMessage { get; set; } = Resources.ConfigurationProtocol_FirmwareUpdateFinalMessage;

        public IEnumerable<AdditionalUpdateServiceCommand> AdditionalCommands => Enumerable.Empty<AdditionalUpdateServiceCommand>();

        public IFirmwareFileUpdate FileFirmwareUpdate => this;

        public IFirmwareContentUpdate ContentFirmwareUpdate => null;

        public bool IsUpdateProgressReportable => true;

        /// <summary>
        /// The updater is a program the loader runs.
        /// </summary>
        public string FileFormatFilter => "(*.exe)|*.exe";

        public IReadOnlyList<string> AllowedFileFormats => new[] {".exe"};

        public string FilePath { get; set; }

        /// <summary>
        /// Throws ArgumentException when no updater file is set or it does not exist.
        /// </summary>
        public async Task<bool> UpdateFirmware(IProgress<int> progress = null)
        {
            if (string.IsNullOrWhiteSpace(FilePath) || !File.Exists(FilePath)) { throw new ArgumentException(FilePath); }

            return await _loader.UpdateFirmware(FilePath, progress);
        }

        /// <summary>
        /// The first non-empty line of the info file is the updater's file name; null when the
        /// info file is absent.
        /// </summary>
        private static string ReadUpdaterPath(string infoFileName)
        {
            var infoPath = Path.Combine(Default.JalmenexFirmwareLocalConfigsPath, infoFileName ?? string.Empty);
            if (string.IsNullOrWhiteSpace(infoFileName) || !File.Exists(infoPath)) return null;
            var updater = File.ReadLines(infoPath).Select(line => line.Trim()).FirstOrDefault(line => line.Length > 0);
            return updater == null ? null : Path.Combine(Default.JalmenexFirmwareFilesPath, updater);
        }
    }
}
