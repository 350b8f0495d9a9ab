/*
 * Reads a device's archive over Modbus and turns it into an Archive of parameter values grouped by
 * time. ReadArchive takes the shared Modbus master from the device communication. It reads an
 * index file whose length gives the number of archive files, then reads those files and joins them
 * into one buffer. It hands that buffer to an IArchiveParser one record at a time. Each record's
 * time is shifted by the device time zone when the time service allows it, its id is mapped to a
 * device parameter, and its value and status are converted. Communication failures are reported as
 * DeviceOfflineException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Modbus;
using Configurer.CommonObjects.ArchiveClasses;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.Services;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Helpers;
using CommonMxCommunication.Properties;
using CommonMxCommunication.Strategies;
using CommonMxCommunication.Strategies.Auxiliary;
using Jalmenex.Common.Tools.Logging;
using FenleLix.Localization.Properties;
using Modbus.Device;
using CommonMxCommunication.Interfaces.Auxiliary;
using CommonMxCommunication.Converters;
using Configurer.CommonObjects.ConfigurationClasses;

namespace CommonMxCommunication.Services
{
    /// <summary>
    /// Сервис для обработки архива, анализ и диагностика.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ArchiveService : IArchiveService, IDeviceService, ICommunicationRequiredService
    {
        /// <summary>
        /// Turns the joined archive bytes into records. This field is not a DataMember, so it is
        /// null after deserialization, and ReadArchive then falls back to
        /// ArchiveLornetraParserVersion1.
        /// </summary>
        private IArchiveParser _archiveParser;
        /// <summary>
        /// Modbus file number of the index file. Only the file's length is used, at four bytes per
        /// archive file.
        /// </summary>
        const ushort IndexFileAddress = 0x4000;
        /// <summary>
        /// File number of the first archive file; file i is read from this number plus i, so the
        /// third file is 0x1002.
        /// </summary>
        const int StartArchiveAddress = 0x1000;

        /// <summary>
        /// Maps a record's status field to a quality text; any other status is passed through
        /// unchanged.
        /// </summary>
        static readonly IReadOnlyDictionary<string, string> StatusToQuality = new Dictionary<string, string>
        {
            { "1", "GOOD" },
            { "0", "BAD" },
        };

        [DataMember]
        private MxDeviceCommunication _mxDeviceCommunication;
        public MxDeviceCommunication Communication
        {
            get
            {
                return _mxDeviceCommunication;
            }
            set
            {
                _mxDeviceCommunication = value;
            }
        }

        /// <summary>
        /// archiveParser may be null; in that case a default parser is chosen on the first read.
        /// </summary>
        public ArchiveService(MxDeviceCommunication mxDeviceCommunication, IArchiveParser archiveParser)
        {
            _archiveParser = archiveParser;
            _mxDeviceCommunication = mxDeviceCommunication;
        }

        public async Task<Archive> ReadArchive(string source)
        {
            try
            {
                // The master obtained here is released in the finally block below, whether reading
                // succeeds or throws.
                var modbus = await _mxDeviceCommunication.GetModbusMaster();
                try
                {
                    // The index file is passed through CryptoHelper.Decrypt with the device
                    // password, using an empty string when there is none, and with no padding.
                    byte[] indexFile = CryptoHelper.Decrypt(await modbus.ReadFileRecordAsync(_mxDeviceCommunication.ModbusAddress, IndexFileAddress), _mxDeviceCommunication.Password ?? "", PaddingMode.None);

                    // Integer division: 12 bytes give 3 archive files, and trailing bytes short of
                    // four are ignored.
                    var archivesCount = indexFile.Length / 4;

                    var resultArchive = new List<byte>();

                    for (int i = 0; i < archivesCount; i++)
                    {
                        try
                        {
                            // Each file goes through the same Decrypt call and is appended in
                            // order, so the parser sees all files as one continuous stream.
                            var archive = CryptoHelper.Decrypt(await modbus.ReadFileRecordAsync(_mxDeviceCommunication.ModbusAddress, (ushort) (StartArchiveAddress + i)), _mxDeviceCommunication.Password ?? "", PaddingMode.None);
                            resultArchive.AddRange(archive);
                        }
                        catch (SlaveException e)
                        {
                            // A SlaveException on one file is logged with the file's 1-based
                            // number and that file is skipped. The archive is then built from the
                            // files that could be read.
                            JalmenexLogging.LogErrorException(typeof(ArchiveService), nameof(ReadArchive), $"ArchiveNumber: {i + 1}", e, "");
                        }
                    }


                    // The offset stays zero unless the device's TimeService can sync the time
                    // zone. In that case the base UTC offset of its zone, in seconds, is added to
                    // every record time.
                    var timeZoneOffsetSec = 0D;
                    var timeService = _mxDeviceCommunication.GetService<ITimeService>() as TimeService;
                    if (timeService != null && timeService.CanSyncTimeZone)
                    {
                        timeZoneOffsetSec = (await timeService.GetTimeZoneShift(modbus, _mxDeviceCommunication.ModbusAddress)).BaseUtcOffset.TotalSeconds;
                    }

                    // Collects the distinct parameter addresses found in the records; values are
                    // grouped by adjusted record time.
                    var existerdArchivedParameters = new HashSet<String>();
                    var resultArchiveValues = new Dictionary<DateTime, ICollection<ArchiveValue>>();
                    using (var ms = new MemoryStream(resultArchive.ToArray()))
                    {
                        // The default parser is stored in the field, so later calls reuse it.
                        if (_archiveParser == null)
                            _archiveParser = new ArchiveLornetraParserVersion1();
                        while (!_archiveParser.IsEndOfData(ms))
                        {
                            var fields = _archiveParser.ReadFields(ms);
                            // A null record is skipped, and reading continues from wherever the
                            // parser left the stream.
                            if (fields == null)
                                continue;
                            // 0 - время
                            var archiveDate = (DateTime)fields[0];
                            archiveDate = archiveDate.AddSeconds(timeZoneOffsetSec);

                            // 1 - id параметра
                            if (!int.TryParse(fields[1].ToString(), NumberStyles.AllowHexSpecifier, CultureInfo.CurrentCulture, out var id))
                                continue;

                            // The id was parsed as hex, so field "1A" gives 26. Records whose id
                            // fails to parse, or matches no ParameterCommunication of the current
                            // device, are skipped.
                            var archivedParameterCommunication = _mxDeviceCommunication.CurrentDevice.GetParameterCommunicationById(id) as ParameterCommunication;
                            if (archivedParameterCommunication == null)
                                continue;

                            string archivedValue;
                            try
                            {
                                // Field 2 is turned into bytes by StringToByteArray, reversed, and
                                // passed to the parameter's Converter. A FormatException from any
                                // of these steps keeps the raw field text as the value.
                                var array = fields[2].ToString().StringToByteArray().Reverse().ToArray();
                                archivedValue = archivedParameterCommunication.Converter.Convert(array).ToString();
                            }
                            catch (FormatException)
                            {
                                archivedValue = fields[2].ToString();
                            }

                            Parameter archivedParameter = _mxDeviceCommunication.CurrentDevice.GetParameterByCommunication(archivedParameterCommunication);
                            // Values are keyed by "ParentName.ParameterName", and the same key
                            // goes into the set of archived parameters.
                            var addr = $"{archivedParameter.Parent.Name}.{archivedParameter.Name}";
                            var archiveValue = new ArchiveValue(
                                addr,
                                archivedValue,
                                StatusToQuality.ContainsKey(fields[3].ToString()) ? StatusToQuality[fields[3].ToString()] : fields[3].ToString());
                            existerdArchivedParameters.Add(addr);
                            // Several values at the same adjusted time share one list; a new time
                            // starts a new list.
                            if (resultArchiveValues.ContainsKey(archiveDate))
                            {
                                resultArchiveValues[archiveDate].Add(archiveValue);
                            }
                            else
                            {
                                resultArchiveValues[archiveDate] = new List<ArchiveValue>
                                    {
                                        archiveValue
                                    };
                            }
                        }
                    }
                    return new Archive(existerdArchivedParameters.ToList(), resultArchiveValues, source);

                }
                finally
                {
                    _mxDeviceCommunication.ReleaseModbusMaster();
                }
            }
            catch (InvalidOperationException e)
            {
                // InvalidOperationException and IOException, including those thrown by
                // GetModbusMaster, become DeviceOfflineException with the device address. Other
                // exceptions propagate unchanged.
                throw new DeviceOfflineException(_mxDeviceCommunication.Address, e);
            }
            catch (IOException e)
            {
                throw new DeviceOfflineException(_mxDeviceCommunication.Address, e);
            }
        }

        public String Name
        {
            get
            {
                return "Archive";
            }
        }
    }
}
