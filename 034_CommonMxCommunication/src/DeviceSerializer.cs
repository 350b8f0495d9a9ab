/*
 * Turns an encrypted device program into a parsed configuration. ReadConfiguration decrypts the
 * bytes with the password and rejects them when the stored CRC does not match. A version-specific
 * program reader then extracts the storage container and reads its format version. That version
 * selects the storage container reader, which builds the node tree and the string table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Configurer.CommonObjects.DeviceInfoClasses;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Factories;
using CommonMxCommunication.Helpers;
using CommonMxCommunication.Interfaces;
using FenleLix.Localization.Properties;
using Jalmenex.Common.Tools;
using Jalmenex.Common.Tools.Logging;

namespace CommonMxCommunication
{
    public class DeviceSerializer
    {
        private readonly byte[] _deviceProgram;
        private readonly string _version;
        private readonly List<AdditionalStatus> _additionalStatuses;

        public DeviceSerializer(byte[] deviceProgram, string version, List<AdditionalStatus> additionalStatuses)
        {
            _deviceProgram = deviceProgram;
            _version = version;
            _additionalStatuses = additionalStatuses;
        }

        public MxProtocolDevice ReadConfiguration(string password)
        {
            var deviceProgramReader = DeviceProgramReaderFactory.GetDevicProgramReader(_version);
            var encryptProgram = CryptoHelper.Decrypt(_deviceProgram, password, PaddingMode.None);
            if (!CheckFileCrc(encryptProgram))
            {
                var exception = new Exceptions.TreeConstructingException(Resources.ConfigurationProtocol_CrcCheckError);
                JalmenexLogging.LogErrorException(typeof (DeviceSerializer), "ctor", string.Format("Version {0}",_version), exception);
                throw exception;
            }
            var mxRaw = deviceProgramReader.GetMxRawDevice(encryptProgram);
            int intVersion;
            var storageVersion = deviceProgramReader.ReadStorageContainerVersion(mxRaw.StorageContainer.ToArray());
            var storageContainerReader =
                StorageContainerReaderFacotory.GetStorageContainerReader(storageVersion, _additionalStatuses, int.TryParse(_version, out intVersion) ? intVersion : 0);
            var storage = storageContainerReader.ReadStorageContainerTree(mxRaw.StorageContainer.ToArray());
            var nodes = storage.Nodes.ToList();
            // The first node is handed over separately from the rest; an empty node sequence makes
            // First throw.
            var device = new MxProtocolDevice(nodes.First(), nodes.Skip(1).ToList(), mxRaw, _version, storage.Strings);
            return device;
        }

        /// <summary>
        /// The stored CRC is the uint in bytes 8 to 11, while the computed one covers every byte
        /// from offset 12 onward, so the checksum field and the bytes before it are excluded. A
        /// program shorter than 12 bytes makes BitConverter throw instead of returning false.
        /// </summary>
        private bool CheckFileCrc(byte[] plainDeviceProgram)
        {
            var fileCrc = CrcGenerator.Compute(0xEDB88320u, uint.MaxValue, plainDeviceProgram.Skip(12).ToArray());
            var properyCrc = BitConverter.ToUInt32(plainDeviceProgram.Skip(8).Take(4).ToArray(), 0);

            return properyCrc == fileCrc;
        }
    }
}
