/*
 * Reads and writes a device's calibration coefficients over Modbus in two steps: a packed
 * device/channel/parameter access code goes to one register pair, then the float value is read
 * from or written to the next pair. ReadParameters scans addresses in nested loops and stops each
 * level at its first unreadable entry. It collects the results into a
 * CalibrationParameterContainer, returned either as an object or as XML bytes. Writing takes XML
 * bytes or a single CalibrationParameter and sends the access/value pairs in one batch. Every
 * Modbus Parameter comes from CreateDefaultParameter, whose ModbusCommunication the callers then
 * configure.
 */
using CalibrationUtilityTool.Config.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Calibration.Configuration.Communications;
using Calibration.Configuration.DataTypes;
using Calibration.Configuration.TreeNodes;
using CalibrationCaseMx210.Model;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonObject.CalibrationCases;
using CalibrationUtilityTool.CommonObject.Communication;

namespace CalibrationCaseMx210.Common
{
    class Mx210CalibrationParameterUtility : ICalibrationParameterUtility
    {
        /// <summary>
        /// Device through which every read and write in this class is sent; set once by the
        /// constructor.
        /// </summary>
        public Device Dev { get; }
        /// <summary>
        /// Register receiving the UInt32 access code that selects which coefficient the value
        /// register refers to; with Length 2 it spans 0xf0b0 and 0xf0b1.
        /// </summary>
        public static readonly ushort CaibrationAccessRegistry = 0xf0b0;
        /// <summary>
        /// Register pair holding the selected coefficient as a float, directly after the access
        /// pair.
        /// </summary>
        public static readonly ushort CaibrationValueRegistry = 0xf0b2;
        /// <summary>
        /// Upper cap on each scan loop; the 0x3f and 0x1f bounds are tighter, so in practice
        /// devices run 0..63 and channels and parameters 0..31.
        /// </summary>
        public static readonly int IterationCnt = 100;
        public Mx210CalibrationParameterUtility(Device dev)
        {
            Dev = dev;
        }
        public async Task<byte[]> ReadAllCalibrationParameter()
        {
            var config = await ReadParameters();
            return Serialize(config);
        }

        public async Task<object> ReadAllCalibrationParameterAsBundle()
        {
            return await ReadParameters();
        }

        private async Task<CalibrationParameterContainer> ReadParameters()
        {
            var cfg = new CalibrationParameterContainer() {DeviceName = Dev.DeviceName, DeviceSerialNumber = Dev.DeviceId};
            JalmenexLogging.LogTraceMessage(GetType(), nameof(ReadParameters), null, CalibrationCaseCommon.Properties.Resources.LogSaveAllCalibrationParameters);
            // Example: if device 0, channel 0 yields parameters 0..5 and parameter 6 fails, the
            // scan moves to channel 1. If channel 1 fails at parameter 0, device 1 is tried. If
            // device 1 fails at channel 0, parameter 0, the scan ends with six entries.
            for (int dev = 0; dev < IterationCnt && dev <= 0x3f; dev++)
            {
                try
                {
                    for (int ch = 0; ch < IterationCnt && ch <= 0x1f; ch++)
                    {
                        try
                        {
                            for (int par = 0; par < IterationCnt && par <= 0x1f; par++)
                            {
                                try
                                {
                                    var value = await ReadParameter(dev, ch, par);
                                    cfg.Parameters.Add(new CalibrationParameter(){Device = dev, Channel = ch, Parameter = par,Value = value});
                                    JalmenexLogging.LogTraceMessage(GetType(), nameof(ReadParameters), $"dev={dev}|ch={ch}|par={par}|value={value}", CalibrationCaseCommon.Properties.Resources.LogReadCalibrationParameter);
                                }
                                catch (Exception)
                                {
                                    // A failure at parameter 0 is passed to the channel loop; a
                                    // failure at any later parameter only ends this channel's
                                    // list.
                                    if (par == 0)
                                    {
                                        throw;
                                    }

                                    break;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // A channel that fails at parameter 0 ends this device's channels; on
                            // channel 0 the failure is passed to the device loop instead.
                            if (ch == 0)
                            {
                                throw;
                            }

                            break;
                        }
                    }
                }
                catch
                {
                    // A device whose channel 0, parameter 0 cannot be read ends the whole scan. If
                    // that is device 0, the failure is passed to the caller.
                    if (dev == 0)
                    {
                        throw;
                    }

                    break;
                }
            }

            return cfg;
        }

        /// <summary>
        /// Builds the UInt32 write to the access register pair that selects coefficient (dev, ch,
        /// par); both read and write use the multiple-holdings commands.
        /// </summary>
        private Parameter GetAccessParameter(int dev, int ch, int par)
        {
            var accessParam = CreateDefaultParameter();
            accessParam.ValueType = ConfigValueType.UInt32.ToString();
            accessParam.DefaultValue = (uint)GetAccessCode(dev, ch, par);
            (accessParam.Communication as ModbusCommunication).ModbusReadCommand = ModbusReadCommand.ReadMultipleHoldings;
            (accessParam.Communication as ModbusCommunication).ModbusWriteCommand = ModbusWriteCommand.WriteMultipleHoldings;
            (accessParam.Communication as ModbusCommunication).Registry = CaibrationAccessRegistry;
            (accessParam.Communication as ModbusCommunication).Length = 2;

            return accessParam;
        }
        
        /// <summary>
        /// Writes the access code before reading, because the value register reflects the current
        /// selection. A NotWritten or PartiallyWritten status, or an empty read result, throws, and
        /// the scan loops use that as their stop signal.
        /// </summary>
        private async Task<double> ReadParameter(int dev, int ch, int par)
        {
            var accessParam = GetAccessParameter(dev, ch, par);
            var valParam = CreateDefaultParameter();
            valParam.ValueType = ConfigValueType.Float.ToString();
            (valParam.Communication as ModbusCommunication).ModbusReadCommand = ModbusReadCommand.ReadMultipleHoldings;
            (valParam.Communication as ModbusCommunication).Registry = CaibrationValueRegistry;
            (valParam.Communication as ModbusCommunication).Length = 2;
            var result = await Dev.WriteParameters(new[] { accessParam });
            if (result.Status == ReadWriteStatus.NotWritten
                || result.Status == ReadWriteStatus.PartiallyWritten)
            {
                throw new Exception("Access parameter write error");
            }
            var config = await Dev.ReadParameters(new[] { valParam });
            if (!config.Any())
            {
                throw new Exception("Value parameter read error");
            }
           // Only the first returned value is used, converted to double.
           return Convert.ToDouble(config.First().Value);
        }
        public async Task WriteAllCalibrationParameter(byte[] data)
        {
            // The bytes must deserialize into a CalibrationParameterContainer; only its parameter
            // list is used here.
            var cfg = Deserialize(data);

            await WriteParameters(cfg.Parameters);
        }

        public async Task WriteCalibrationParameterAsBundle(object parametr)
        {
            // Only a CalibrationParameter is accepted; any other object, including null, throws.
            if (parametr is CalibrationParameter model)
            {
                await WriteParameters(new[] {model});
            }
            else
            {
                throw new Exception("Write parametr error");
            }
        }

        private async Task WriteParameters(IEnumerable<CalibrationParameter> data)
        {
            var writeParams = new List<Parameter>();
            // Each coefficient adds an access/value pair in that order, so in the batch each
            // selection comes before the value it belongs to.
            foreach (var o in data)
            {
                var accessParam = GetAccessParameter(o.Device, o.Channel, o.Parameter);
                var valParam = CreateDefaultParameter();
                valParam.ValueType = ConfigValueType.Float.ToString();
                // The double is narrowed to float to match the register type, so e.g. 0.1 is
                // stored as the nearest single-precision value.
                valParam.DefaultValue = (float)o.Value;
                (valParam.Communication as ModbusCommunication).ModbusReadCommand = ModbusReadCommand.ReadMultipleHoldings;
                (valParam.Communication as ModbusCommunication).ModbusWriteCommand = ModbusWriteCommand.WriteMultipleHoldings;
                (valParam.Communication as ModbusCommunication).Registry = CaibrationValueRegistry;
                (valParam.Communication as ModbusCommunication).Length = 2;
                writeParams.Add(accessParam);
                writeParams.Add(valParam);
            }

            // All pairs go out in a single call; a NotWritten or PartiallyWritten status throws
            // one exception for the whole batch, whose message does not identify any pair.
            var result = await Dev.WriteParameters(writeParams);
            if (result.Status == ReadWriteStatus.NotWritten
                || result.Status == ReadWriteStatus.PartiallyWritten)
            {
                throw new Exception("Values parameter write error");
            }
        }
        /// <summary>
        /// Every Parameter built here carries a ModbusCommunication, which callers rely on when
        /// they cast Communication with 'as'; the int range and Int32 type are defaults that
        /// callers override as needed.
        /// </summary>
        private Parameter CreateDefaultParameter()
        {
            var parameter = new Parameter(int.MinValue, int.MaxValue, "")
            {
                ValueType = ConfigValueType.Int32.ToString(),
                DefaultValue = 0,
                DesiredView = DesiredView.Dec.ToString(),
                Communication = new ModbusCommunication(),
            };

            return parameter;
        }
        /// <summary>
        /// Writes the container as UTF-8 XML into memory and returns the bytes;
        /// ReadAllCalibrationParameter hands out this form.
        /// </summary>
        private byte[] Serialize(CalibrationParameterContainer config)
        {
            using (var stream = new MemoryStream())
            {
                var xmlSerializer = new XmlSerializer(typeof(CalibrationParameterContainer));
                using (var textWriter = new StreamWriter(stream, Encoding.UTF8))
                {
                    xmlSerializer.Serialize(textWriter, config);
                    return stream.ToArray();
                }
            }
        }

        private CalibrationParameterContainer Deserialize(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            using (var reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(CalibrationParameterContainer));
                var cfg = (CalibrationParameterContainer)xmlSerializer.Deserialize(reader);
                
                return cfg;
            }
        }
        /// <summary>
        /// Packs the three indices into one code added to a fixed base: parameter in bits 0-4,
        /// channel in bits 5-9, device in bits 10-15. Example: dev=1, ch=2, pr=3 gives 0x13260000 +
        /// 0x400 + 0x40 + 3 = 0x13260443. The masks wrap out-of-range indices, e.g. device 64
        /// encodes as 0.
        /// </summary>
        private int GetAccessCode(int dev, int ch, int pr)
        {
            return ((int)(0x13260000 + ((dev & 0x3f) << 10) + ((ch & 0x1f) << 5) + (pr & 0x1f)));
        }
    }
}
