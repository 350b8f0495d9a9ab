/*
 * Sends a firmware image from a file on disk to the device. The bytes are read in full, encrypted
 * with the device communication's password and written as one encrypted Modbus file to a fixed
 * file address through the shared Modbus master. The path overload checks the file and turns
 * transport failures into DeviceOfflineException. The byte overload gets and releases the master.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Helpers;
using Configurer.CommonObjects.Exceptions;
using Jalmenex.Common.Tools.Logging;
using FenleLix.Localization.Properties;
using Configurer.CommonObjects.Services.FirmwareServices;
using Modbus.Extensions.Enron;

namespace CommonMxCommunication.Services
{
	public class FirmwareFileUpdate : IFirmwareFileUpdate
	{
		readonly MxDeviceCommunication _mxDeviceCommunication;

        /// <summary>
        /// Applied to both the read and write timeouts of the master's transport before the
        /// firmware write starts.
        /// </summary>
        const int Timeout = 20000;

        const ushort FirmWareFileAddress = 144; //Firmware address

		#region FirmwareFileUpdate Implementation
		public string FilePath { get; set; }

		#region Properties
		public string FileFormatFilter
		{
			get { return Resources.ConfigurationProtocol_FirmwareFileFilter; }
		}

		public IReadOnlyList<string> AllowedFileFormats
		{
			get { return new List<string> { Resources.ConfigurationProtocol_FirmwareFileExtension };}
		}
	    #endregion

        #region Methods

        internal async Task<bool> UpdateFirmware(string filePath, IProgress<int> progress = null)
		{
			// The exception message is just the class name, and the missing path goes into
			// FileName.
			if (!File.Exists(filePath)) throw new FileNotFoundException(string.Format($"{nameof(FirmwareFileUpdate)}"), filePath);
			var firmware = File.ReadAllBytes(filePath);
			try
			{
				await UpdateFirmware(firmware, progress);
				return true;
			}
			catch (InvalidOperationException e)
			{
				// Catch order matters here. InvalidOperationException and IOException become
				// DeviceOfflineException for the device address. Any other exception reaches the
				// last handler, which logs it and returns false instead of throwing.
				throw new DeviceOfflineException(_mxDeviceCommunication.Address, e);
			}
			catch (IOException e)
			{
				throw new DeviceOfflineException(_mxDeviceCommunication.Address, e);
			}
			catch (Exception e)
			{
				JalmenexLogging.LogErrorException(typeof(FirmwareFileUpdate), "UpdateFirmware", filePath, e);
				return false;
			}
		}

        async Task UpdateFirmware(byte[] data, IProgress<int> progress = null)
        {
            try
            {
                var master = await _mxDeviceCommunication.GetModbusMaster();
                master.Transport.WriteTimeout = master.Transport.ReadTimeout = Timeout;


                // A null password is replaced by an empty string before encryption.
                var encrypted = CryptoHelper.Encrypt(data, (_mxDeviceCommunication.Password ?? ""));

                // The IProgress is adapted to the Action<int> form that the write call takes, and
                // it stays null when no progress was given.
                Action<int> progressReport = null;
                if (progress != null)
                {
                    progressReport = value => { progress.Report(value); };
                }

                await master.WriteCryptedFileAsync(_mxDeviceCommunication.ModbusAddress, FirmWareFileAddress, encrypted,
                    progress: progressReport);
            }
            finally
            {
                // Runs on every exit from the try, so the master is released whether the write
                // completes or throws.
                _mxDeviceCommunication.ReleaseModbusMaster();
            }
        }
        #endregion
        #endregion
        public FirmwareFileUpdate(MxDeviceCommunication mxDeviceCommunication)
		{
			_mxDeviceCommunication = mxDeviceCommunication;
		}
	}
}
