/*
 * Changes the device password over Modbus. UpdatePassword first checks the caller's old password
 * against CurrentSessionPassword. It then encodes the new password with code page 1251, encrypts
 * it with the old password and writes it to the password file. CurrentSessionPassword takes the
 * new value only after that write succeeds. The session password is not a data member and is reset
 * to empty after deserialization.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Helpers;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.Services;
using Modbus.Extensions.Enron;
using System.Runtime.Serialization;


namespace CommonMxCommunication.Services
{
    [DataContract(IsReference = true)]
    public class PasswordService : IPasswordService, IDeviceService, ICommunicationRequiredService
    {
        [DataMember]
        private MxDeviceCommunication _mxDeviceCommunication;
        #region Implementation of IPasswordService

        public string CurrentSessionPassword { get; set; } = string.Empty;

        const ushort PasswordFileAddress = 0x0010;

        const int PasswordAsciiTable = 1251;

        public async Task UpdatePassword(string newPassword, string oldPassword)
        {
            // Rejected before any device traffic. The exception's message text is the string
            // "oldPassword".
            if (oldPassword != CurrentSessionPassword)
            {
                throw new ArgumentException("oldPassword");
            }
            try
            {
                try
                {
                    var master = await _mxDeviceCommunication.GetModbusMaster();
                    // The key is the old password, and unlike the firmware and restart writes this
                    // call asks CryptoHelper for PaddingMode.None.
                    var encrypted = CryptoHelper.Encrypt(Encoding.GetEncoding(PasswordAsciiTable).GetBytes(newPassword), oldPassword, PaddingMode.None);
                    await master.WriteCryptedFileAsync(_mxDeviceCommunication.ModbusAddress, PasswordFileAddress,
                        encrypted, CancellationToken.None);

                    // Set inside the try, so a failed write leaves the previous session password
                    // in place.
                    CurrentSessionPassword = newPassword;
                }
                finally
                {
                    _mxDeviceCommunication.ReleaseModbusMaster();
                }
            }
            catch (InvalidOperationException e)
            {
                // Connection failures become DeviceOfflineException. Any other exception,
                // including encoding or encryption errors, passes through unchanged.
                throw new DeviceOfflineException(_mxDeviceCommunication.Address, e);
            }
            catch (IOException e)
            {
                throw new DeviceOfflineException(_mxDeviceCommunication.Address, e);
            }
        }
        #endregion

        public PasswordService(MxDeviceCommunication mxDeviceCommunication)
        {
            _mxDeviceCommunication = mxDeviceCommunication;
        }

        public MxDeviceCommunication Communication
        {
            get { return _mxDeviceCommunication; }
            set { _mxDeviceCommunication = value; }
        }

        #region Implementation of IPasswordService
        public SecureString CurrentSessionPasswordSecured { get; set; }

        /// <summary>
        /// A fixed limit reported to callers; UpdatePassword itself does not compare against it.
        /// </summary>
        public int MaxPasswordLength { get { return 64; } }
        #endregion

        #region Implementation of IDeviceService
        public string Name { get; } = "PasswordService";
        #endregion

        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            // Property initializers do not run under data contract deserialization, so the session
            // password is set here.
            CurrentSessionPassword = string.Empty;
        }
    }
}
