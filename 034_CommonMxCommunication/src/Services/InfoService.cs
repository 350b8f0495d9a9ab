/*
 * Reads the device status report and turns it into DeviceInfo. GetDeviceInfo gets the shared
 * Modbus master, reads status file 1 and decrypts it with the password. It then parses the result
 * in two passes: the first line is read once to pick a text encoding, and the whole buffer is then
 * parsed as semicolon-delimited rows of key, value and status. A key that parses as a hex register
 * of a parameter of the current device goes into the additional list, with the parameter's name
 * and a converted value. Every other key goes into the main list, renamed and converted when
 * DeviceInfoesToUserFriendly knows it.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Converters;
using CommonMxCommunication.Helpers;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.Services;
using Microsoft.VisualBasic.FileIO;
using Modbus.Device;
using Modbus.Extensions.Enron;
using Jalmenex.Common.Tools.Logging;
using FenleLix.Localization.Properties;
using System.Xml;

namespace CommonMxCommunication.Services
{
    [DataContract(IsReference = true)]
    public class InfoService : IInfoService, IDeviceService, ICommunicationRequiredService
    {
        const ushort StatusFileAddress = 0x0001;

        [DataMember] private MxDeviceCommunication _mxDeviceCommunication;

        #region IInfoService Implementation
        #region Implementation of IDeviceService
        public string Name { get; } = "InfoService";

        #endregion

        public MxDeviceCommunication Communication
        {
            get { return _mxDeviceCommunication; }
            set { _mxDeviceCommunication = value; }
        }

        /// <summary>
        /// Only InvalidOperationException and IOException become DeviceOfflineException; parse
        /// errors and other exceptions propagate unchanged. The inner finally releases the master
        /// before any translation happens.
        /// </summary>
        public async Task<DeviceInfo> GetDeviceInfo()
        {
            try
            {
                try
                {
                    var master = await _mxDeviceCommunication.GetModbusMaster();
                    return await ReadDeviceStatus(master, _mxDeviceCommunication.ModbusAddress, _mxDeviceCommunication.Password ?? string.Empty);
                }
                finally
                {
                    _mxDeviceCommunication.ReleaseModbusMaster();
                }
            }
            catch (InvalidOperationException e)
            {
                throw new DeviceOfflineException(_mxDeviceCommunication.Address, e);
            }
            catch (IOException e)
            {
                throw new DeviceOfflineException(_mxDeviceCommunication.Address, e);
            }
        }

        private async Task<DeviceInfo> ReadDeviceStatus(ModbusMaster master, byte slaveAddress, string password)
        {
            var mainInfo = new List<Tuple<string, string, string>>();
            var additionalInfo = new List<Tuple<string, string, string>>();

            // The whole status file comes back in one read and is decrypted as a single block.
            var statusData = await master.ReadFileRecordAsync(slaveAddress, StatusFileAddress);

            var decryptedData = CryptoHelper.Decrypt(statusData, password);

            Encoding encoding;

            // This pass reads only the first line, to choose the encoding. The reader is opened as
            // ASCII with byte order mark detection turned on.
            using (var invoicesReader = new StreamReader(new MemoryStream(decryptedData), Encoding.ASCII, true))
            {
                string row;

                row = invoicesReader.ReadLine();
                try
                {
                    var xml = new XmlDocument();
                    xml.XmlResolver = null;
                    // The first line is expected to be an XML declaration, and its encoding
                    // attribute is taken as the encoding name. Any failure, such as no declaration or an
                    // unknown name, falls back to code page 1251.
                    xml.LoadXml(row + "<r/>");
                    encoding = Encoding.GetEncoding(((XmlDeclaration)xml.FirstChild).Encoding);
                }
                catch (Exception e)
                {
                    encoding = Encoding.GetEncoding(1251);
                }

            }


            // The second pass runs over the same decrypted bytes, this time with the chosen
            // encoding.
            using (var reader = new TextFieldParser(new MemoryStream(decryptedData), encoding))
            {
                reader.TextFieldType = FieldType.Delimited;
                reader.SetDelimiters(";");

                // Skips the declaration line that was already used to pick the encoding.
                reader.ReadLine();
                while (!reader.EndOfData)
                {
                    string[] fields = reader.ReadFields();
                    if (fields == null) continue;

                    // Each row needs at least three fields. If the third field differs from the
                    // decimal text of FileStatus.Ok, the row gets the bad-quality message; if it
                    // matches, the error stays null.
                    var error = fields[2] != ((int) FileStatus.Ok).ToString()
                        ? Resources.ConfigurationProtocol_StatusBadQuality
                        : null;

                    int parsedRegistry;
                    // Keys are read as hex, so "1A" gives register 26 and "100" gives 256. A key
                    // such as "Serial number" fails to parse and goes to the main list.
                    var isInt = int.TryParse(fields[0], NumberStyles.AllowHexSpecifier,
                        CultureInfo.CurrentCulture,
                        out parsedRegistry);

                    if (isInt)
                    {
                        // The register must also map to a ParameterCommunication of the current
                        // device. If it does not, the row falls back to the main list below.
                        ParameterCommunication parameterCommunication = _mxDeviceCommunication.CurrentDevice.GetParameterCommunicationById(parsedRegistry) as ParameterCommunication;
                        if (parameterCommunication != null)
                        {
                            string converted = null;
                            var parameter =
                                _mxDeviceCommunication.CurrentDevice.GetParameterByCommunication(parameterCommunication);
                            try
                            {
                                // The hex value text is turned into bytes, and their order is
                                // reversed before conversion.
                                var rawData = fields[1].StringToByteArray()
                                    .Reverse()
                                    .ToArray();

                                // If there is no converter or it returns null, the raw value text
                                // is kept.
                                converted = parameterCommunication.Converter?.Convert(rawData).ToString() ??
                                                fields[1];

                                try
                                {
                                    switch (parameter.DesiredView)
                                    {
                                        case ElementDesiredView.Hex:
                                            converted = uint.Parse(converted).ToString("X");
                                                break;
                                        case ElementDesiredView.Ip:

                                            converted = new IPAddress(long.Parse(converted)).ToString();
                                            break;
                                        case ElementDesiredView.Binary:
                                            converted = UlongToBinary.Convert(ulong.Parse(converted), parameterCommunication.WordsLength*2);
                                            break;
                                        case ElementDesiredView.Bpulse:
                                            break;
                                        case ElementDesiredView.Bcode:
                                            break;
                                        case ElementDesiredView.Seconds:
                                            break;
                                        case ElementDesiredView.None:
                                            break;
                                        default:
                                            throw new ArgumentOutOfRangeException();
                                    }
                                }
                                catch (Exception e)
                                {
                                    // A parse failure or an unknown view is only logged, and
                                    // converted keeps its value from before the switch.
                                    JalmenexLogging.LogErrorException(typeof(InfoService), "ReadDeviceStatus", $"{converted} with {parameter.DesiredView}", e);
                                }



                            }
                            catch (Exception)
                            {
                            }

                            // converted is null only when the outer block failed before assigning
                            // it, and in that case the raw value text is shown.
                            additionalInfo.Add(
                                new Tuple<string, string, string>(
                                    _mxDeviceCommunication.CurrentDevice.GetParameterByCommunication(
                                            parameterCommunication)
                                        .Name, converted ?? fields[1], error));
                        }
                        else
                        {
                            // A numeric key with no matching parameter is handled like a text key.
                            var isPredefined = DeviceInfoesToUserFriendly.ContainsKey(fields[0]);

                            var parameter = isPredefined ? DeviceInfoesToUserFriendly[fields[0]].Item1 : fields[0];
                            var value = isPredefined && DeviceInfoesToUserFriendly[fields[0]].Item2 != null
                                ? DeviceInfoesToUserFriendly[fields[0]].Item2.Convert(fields[1].StringToByteArray()
                                    .Reverse()
                                    .ToArray()).ToString()
                                : fields[1];

                            mainInfo.Add(new Tuple<string, string, string>(parameter, value, error));
                        }
                    }
                    else
                    {
                        // A text key found in the dictionary gets its localized label. When that
                        // entry has a converter, the value is converted from the reversed hex
                        // bytes. Otherwise the key and value text are used as they are.
                        var isPredefined = DeviceInfoesToUserFriendly.ContainsKey(fields[0]);

                        var parameter = isPredefined ? DeviceInfoesToUserFriendly[fields[0]].Item1 : fields[0];
                        var value = isPredefined && DeviceInfoesToUserFriendly[fields[0]].Item2 != null
                            ? DeviceInfoesToUserFriendly[fields[0]].Item2.Convert(fields[1].StringToByteArray()
                                .Reverse()
                                .ToArray()).ToString()
                            : fields[1];

                        mainInfo.Add(new Tuple<string, string, string>(parameter, value, error));
                    }
                }
            }
            return new DeviceInfo(mainInfo, additionalInfo, Resources.Parameters);
        }

        #endregion

        public InfoService(MxDeviceCommunication mxDeviceCommunication)
        {
            _mxDeviceCommunication = mxDeviceCommunication;
        }

        #region Fields

        /// <summary>
        /// Maps status keys to a localized label and an optional converter. "Time" is the only
        /// entry with a converter, and its value is converted from reversed hex bytes, the same way
        /// register values are.
        /// </summary>
        static readonly Dictionary<string, Tuple<string, BaseSimpleTypeConverter>> DeviceInfoesToUserFriendly =
            new Dictionary<string, Tuple<string, BaseSimpleTypeConverter>>
            {
                {
                    "Device name",
                    new Tuple<string, BaseSimpleTypeConverter>(Resources.DeviceNameInfo, null)
                },
                {
                    "Software version",
                    new Tuple<string, BaseSimpleTypeConverter>(Resources.SoftwareVersionInfo, null)
                },
                {
                    "Serial number",
                    new Tuple<string, BaseSimpleTypeConverter>(Resources.SerialNumberInfo, null)
                },
                {
                    "Time",
                    new Tuple<string, BaseSimpleTypeConverter>(
                        Resources.ConfigurationProtocol_TimeInfo, new DateTimeConveter(4))
                }
            };

        #endregion
    }
}
