/*
 * Offers file-based firmware update for one device communication. The path is set on
 * FileFirmwareUpdate, and UpdateFirmware checks it and hands the work to a lazily built
 * FirmwareFileUpdate that shares this service's communication. Only the communication is
 * serialized. The lazy helper and the empty command list are rebuilt by Initialize, both in the
 * constructor and after deserialization, because data contract deserialization skips constructors.
 * A private routine writes an encrypted restart text to its own file address.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Helpers;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.Services;
using Configurer.CommonObjects.Services.FirmwareServices;
using FenleLix.Localization.Properties;
using Modbus.Extensions.Enron;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace CommonMxCommunication.Services
{
    [DataContract(IsReference = true)]
    public class FirmwareUpdateService : IFirmwareUpdateService, IDeviceService, ICommunicationRequiredService
    {
        [DataMember] private MxDeviceCommunication _mxDeviceCommunication;

        /// <summary>
        /// The factory reads _mxDeviceCommunication when Value is first used. A communication set
        /// through Communication before then is the one the helper gets, and later changes do not
        /// reach a helper that already exists.
        /// </summary>
        private Lazy<FirmwareFileUpdate> _firmwareFileUpdate;

        const string RestartMessage = "I will restart the device now!";

        const ushort RestartMessageAddress = 0xDEAD;
        #region Implementation of IDeviceService
        public string Name { get; } = "Update";
        #endregion


        #region IConfigurationProtocolService Implementation
        #region Properties

        public MxDeviceCommunication Communication
        {
            get { return _mxDeviceCommunication; }
            set { _mxDeviceCommunication = value; }
        }

        public string UpdateInfoMessage
        {
            get { return Resources.ConfigurationProtocol_FirmwareUpdateConfirmationInfo; }
        }

        public string UpdateFinalMessage { get; set; } =
            Resources.ConfigurationProtocol_FirmwareUpdateFinalMessage;
        public IEnumerable<AdditionalUpdateServiceCommand> AdditionalCommands { get; private set; }

        public IFirmwareFileUpdate FileFirmwareUpdate
        {
            get { return _firmwareFileUpdate.Value; }
        }

        /// <summary>
        /// Null because only the file-based route is offered.
        /// </summary>
        public IFirmwareContentUpdate ContentFirmwareUpdate
        {
            get { return null; }
        }

        public bool IsUpdateProgressReportable
        {
            get { return true; }
        }

        #endregion

        public async Task<bool> UpdateFirmware(IProgress<int> progress = null )
        {
            // Throws a bare ArgumentException before any device traffic when the path is blank or
            // the file no longer exists.
            if (string.IsNullOrWhiteSpace(FileFirmwareUpdate.FilePath) || !System.IO.File.Exists(FileFirmwareUpdate.FilePath)) { throw new ArgumentException(); }

            // Returns true on success and false when the helper logged an unexpected error.
            // Connection failures arrive as DeviceOfflineException.
            return (await _firmwareFileUpdate.Value.UpdateFirmware(FileFirmwareUpdate.FilePath, progress));

        }

        async Task SendRestartMessage()
        {
            try
            {
                var master = await _mxDeviceCommunication.GetModbusMaster();
                // The fixed text is converted as ASCII and encrypted with the password, or an
                // empty string if the password is null. It is written to RestartMessageAddress
                // with no progress callback. Exceptions are not translated; they propagate after
                // the master is released.
                var encrypted = CryptoHelper.Encrypt(Encoding.ASCII.GetBytes(RestartMessage),
                    _mxDeviceCommunication.Password ?? "");
                await master.WriteCryptedFileAsync(_mxDeviceCommunication.ModbusAddress, RestartMessageAddress, encrypted);
            }
            finally
            {
                _mxDeviceCommunication.ReleaseModbusMaster();
            }
        }

        #endregion

        public FirmwareUpdateService(MxDeviceCommunication communication)
        {
            _mxDeviceCommunication = communication;
            Initialize();
        }

        private void Initialize()
        {
            AdditionalCommands = new List<AdditionalUpdateServiceCommand>();

            _firmwareFileUpdate = new Lazy<FirmwareFileUpdate>(() => new FirmwareFileUpdate(_mxDeviceCommunication));
        }

        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            Initialize();
        }
    }
}
