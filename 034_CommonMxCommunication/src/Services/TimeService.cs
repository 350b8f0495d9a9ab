/*
 * Reads and sets a device clock and its time zone through Modbus holding registers. The
 * constructor takes register addresses and value sizes from four child nodes, and these fields,
 * together with the communication object, are what gets serialized. The public calls get the
 * shared Modbus master from MxDeviceCommunication, run one private routine, release the master in
 * a finally block, and turn InvalidOperationException and IOException into DeviceOfflineException.
 * Time goes to the device as UTC and comes back converted from UTC, using the zone stored on the
 * device.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Converters;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.ExtensionMethods;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.Services;
using Modbus.Device;

namespace CommonMxCommunication.Services
{
    [DataContract(IsReference = true)]
    public class TimeService : ITimeService, IDeviceService, ICommunicationRequiredService
    {
        /// <summary>
        /// This exposes the same field that is serialized, so replacing it changes which device
        /// later calls talk to.
        /// </summary>
        public MxDeviceCommunication Communication
        {
            get { return _mxDeviceCommunication; }
            set { _mxDeviceCommunication = value; }
        }

        [DataMember]
        private MxDeviceCommunication _mxDeviceCommunication;

        /// <summary>
        /// The node must have at least four children, in the order read time, write time, trigger,
        /// time zone. With fewer children, the indexer fails.
        /// </summary>
        public TimeService(MxDeviceCommunication mxDeviceCommunication, Node node)
        {
            _mxDeviceCommunication = mxDeviceCommunication;
            _timeWriteAddress = GetRegister(node.Children[TimeWriteNodeContainerPosition]);
            _timeWriteValueSize = (int)node.Children[TimeWriteNodeContainerPosition].Property.ValueSize;

            _timeReadAddress = GetRegister(node.Children[TimeReadNodeContainerPosition]);
            _timeReadValueSize = (int)node.Children[TimeReadNodeContainerPosition].Property.ValueSize;
            _triggerAddress = GetRegister(node.Children[TriggerNodeContainerPosition]);

            _timeZoneAddress = GetRegister(node.Children[TimeZoneNodeContainerPosition]);
            _timeZoneValueSize = (int)node.Children[TimeZoneNodeContainerPosition].Property.ValueSize;
        }

        [DataMember]
        private int _timeWriteValueSize;

        [DataMember]
        private int _timeReadValueSize;

        [DataMember]
        private int _timeZoneValueSize;

        [DataMember]
        private readonly ushort _timeReadAddress;

        [DataMember]
        private readonly ushort _timeWriteAddress;

        [DataMember]
        private readonly ushort _timeZoneAddress;

        [DataMember]
        private readonly ushort _triggerAddress;

        /// <summary>
        /// These positions index node.Children. As constants, they are not serialized with the
        /// service.
        /// </summary>
        private const int TimeReadNodeContainerPosition = 0;

        private const int TimeWriteNodeContainerPosition = 1;

        private const int TriggerNodeContainerPosition = 2;

        private const int TimeZoneNodeContainerPosition = 3;

        /// <summary>
        /// The node must carry a Register modificator, because the null from FirstOrDefault is
        /// dereferenced. A modificator with a null Value gives address 0.
        /// </summary>
        private static ushort GetRegister(Node node)
        {
            var regNodeMod = node.Modificators.FirstOrDefault(mod => mod.Header == ModificatorHeaders.Register);
            return regNodeMod.Value == null
                ? (ushort) 0
                : Convert.ToUInt16(new UnsignedModbusConverter(regNodeMod.Size).Convert(regNodeMod.Value));
        }

        /// <summary>
        /// This always reports true, and SetTime writes the zone on every call.
        /// </summary>
        public bool CanSyncTimeZone
        {
            get { return true; }
        }

        public async Task<DeviceTimeInfo> GetTimeInfo()
        {
            try
            {
                // The inner try releases the master even when GetModbusMaster itself fails, so
                // ReleaseModbusMaster can run without a successful acquire.
                try
                {
                    var master = await _mxDeviceCommunication.GetModbusMaster();
                    return await GetDeviceTimeInfo(master, _mxDeviceCommunication.ModbusAddress);
                }
                finally
                {
                    _mxDeviceCommunication.ReleaseModbusMaster();
                }
            }
            catch (InvalidOperationException e)
            {
                // Only these two exception types become DeviceOfflineException. Any other error
                // passes through unchanged.
                throw new DeviceOfflineException(_mxDeviceCommunication.Address, e);
            }
            catch (System.IO.IOException e)
            {
                throw new DeviceOfflineException(_mxDeviceCommunication.Address, e);
            }
        }

        public async Task SetTime(DeviceTimeInfo deviceTimeInfo)
        {
            try
            {
                try
                {
                    var master = await _mxDeviceCommunication.GetModbusMaster();
                    await SyncDevice(master, _mxDeviceCommunication.ModbusAddress, deviceTimeInfo);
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
            catch (System.IO.IOException e)
            {
                throw new DeviceOfflineException(_mxDeviceCommunication.Address, e);
            }
        }

        public string Name
        {
            get { return "TimeService"; }
        }

        /// <summary>
        /// Reads only the zone, on a master supplied by the caller, without acquiring or releasing
        /// it.
        /// </summary>
        internal async Task<TimeZoneInfo> GetTimeZoneShift(ModbusMaster master, byte slaveAddress)
        {
            var timeZoneConverter = new TimeZoneConverter(_timeZoneValueSize);
            // The register count is half the value size, with a minimum of 1: size 4 reads 2
            // registers, and size 1 or 3 reads 1.
            var timeZoneRegisters =
                await
                    master.ReadHoldingRegistersAsync(slaveAddress, _timeZoneAddress,
                        _timeZoneValueSize > 1 ? (ushort) (_timeZoneValueSize/2) : (ushort) 1);
            return (TimeZoneInfo) timeZoneConverter.Convert(timeZoneRegisters.FromModbusUshorts());
        }

        private async Task SyncDevice(ModbusMaster master, byte slaveAddress, DeviceTimeInfo deviceTimeInfo)
        {
            // The trigger is written as 0 twice before the data, and set to 1 only at the end,
            // after a one-second pause.
            await master.WriteMultipleRegistersAsync(slaveAddress, _triggerAddress, new ushort[1]);
            await master.WriteMultipleRegistersAsync(slaveAddress, _triggerAddress, new ushort[1]);

            // The Unspecified kind lets ConvertTimeToUtc treat the value as being in
            // deviceTimeInfo.TimeZone; a Local or Utc kind that disagrees with that zone would
            // throw ArgumentException. For example, 12:00:00 in UTC+3 becomes 12:00:03 and is
            // written as 09:00:03 UTC.
            var time = DateTime.SpecifyKind(deviceTimeInfo.DateTime, DateTimeKind.Unspecified);
            var regs = new DateTimeConveter(_timeWriteValueSize).ConvertBack(TimeZoneInfo.ConvertTimeToUtc(time.AddSeconds(3), deviceTimeInfo.TimeZone)); //device clock correction
            await master.WriteMultipleRegistersAsync(slaveAddress, _timeWriteAddress, regs.ToModbusUshorts());

            // The zone is written after the time, encoded with the zone's own value size.
            var zoneRegs = new TimeZoneConverter(_timeZoneValueSize).ConvertBack(deviceTimeInfo.TimeZone);
            await master.WriteMultipleRegistersAsync(slaveAddress, _timeZoneAddress, zoneRegs.ToModbusUshorts());

            await Task.Delay(1000);
            await master.WriteMultipleRegistersAsync(slaveAddress, _triggerAddress, new[] {(ushort) 1});
        }

        private async Task<DeviceTimeInfo> GetDeviceTimeInfo(ModbusMaster master, byte slaveAddress)
        {
            var dateTimeConverter = new DateTimeConveter(_timeReadValueSize);
            // Sizing follows the zone read: the value size is halved, with a minimum of one
            // register.
            var readSize = _timeReadValueSize > 1 ? (ushort) (_timeReadValueSize/2) : (ushort) 1;
            var datetimeRegisters =
                await master.ReadHoldingRegistersAsync(slaveAddress, _timeReadAddress, readSize);
            // The cast requires DateTimeConveter.Convert to return a boxed DateTime.
            var time = (DateTime) dateTimeConverter.Convert(datetimeRegisters.FromModbusUshorts());

            var timeZoneConverter = new TimeZoneConverter(_timeZoneValueSize);
            var timeZoneReadSize = _timeZoneValueSize > 1 ? (ushort) (_timeZoneValueSize/2) : (ushort) 1;
            var timeZoneRegisters =
                await
                    master.ReadHoldingRegistersAsync(slaveAddress, _timeZoneAddress, timeZoneReadSize);
            var zoneInfo = (TimeZoneInfo) timeZoneConverter.Convert(timeZoneRegisters.FromModbusUshorts());
            // The clock value is shifted by the device's own zone. For example, 09:00 UTC with a
            // UTC+3 zone returns 12:00, paired with that zone.
            time = TimeZoneInfo.ConvertTimeFromUtc(time, zoneInfo);

            return new DeviceTimeInfo(time, zoneInfo);
        }
    }
}
