/*
 * Reads and writes routing-table records and writes the RS-485 mode register on a Modbus device.
 * The constructor walks the device's node tree to find the register address and value size of the
 * two nodes marked by the UID constants. It also takes the master masks from the device and
 * collects the language codes used for record string conversion. Each public operation acquires
 * the shared Modbus master and releases it in a finally block, even when acquisition fails.
 * InvalidOperationException and IOException become DeviceOfflineException, while any other
 * exception passes through. The inner tasks replace any Modbus failure with an IOException that
 * names the register address.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.Services;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Converters;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.ExtensionMethods;
using CommonMxCommunication.Helpers;
using CommonMxCommunication.Strategies.Auxiliary;
using Modbus.Device;
using Jalmenex.Common.Tools.Logging;
using FenleLix.Localization.Properties;

namespace CommonMxCommunication.Services
{
    /// <summary>
    /// IsReference keeps object identity when the instance is serialized, and each field marked
    /// DataMember is serialized with it.
    /// </summary>
    [System.Runtime.Serialization.DataContract(IsReference = true)]
    internal class UniversalGatewayService : ICommunicationRequiredService, IUniversalGatewayService
    {
        #region Const
        /// <summary>
        /// A pause in milliseconds inserted before Modbus requests.
        /// </summary>
        private const int Timeout = 10;
        private const int RS485ModeUid = 2706;
        private const int RoutingTableRecordUid = 2674;
        /// <summary>
        /// The modificator header whose value holds a node's register address.
        /// </summary>
        private const int RegisterHeader = 3;

        #endregion

        #region Fields
        [System.Runtime.Serialization.DataMember]
        private MxDeviceCommunication _mxDeviceCommunication;
        [System.Runtime.Serialization.DataMember]
        private ushort _RS485ModeAddress;
        [System.Runtime.Serialization.DataMember]
        private int _RS485ModeValueSize;
        [System.Runtime.Serialization.DataMember]
        private ushort _RoutingTableAddress;
        [System.Runtime.Serialization.DataMember]
        private int _RoutingTableRecordValueSize;
        /// <summary>
        /// Language codes, sorted ascending, that are passed to every StringConverter for record
        /// text.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        private readonly int[] _loc;
        [System.Runtime.Serialization.DataMember]
        private int _uartMasterMask;
        [System.Runtime.Serialization.DataMember]
        private int _ethernetMasterMask;

        #endregion

        #region Properties

        public MxDeviceCommunication Communication
        {
            get { return _mxDeviceCommunication; }
            set { _mxDeviceCommunication = value; }
        }

        public string Name
        {
            get { return "UniversalGatewayService"; }
        }

        public int UartMasterMask
        {
            get { return _uartMasterMask; }
        }

        public int EthernetMasterMask
        {
            get { return _ethernetMasterMask; }
        }
        
        #endregion

        #region Constructors
        /// <summary>
        /// If no node carries a UID, its address and size stay 0, so later requests would target
        /// register 0. The tree is walked four times: address and size for each of the two UIDs.
        /// </summary>
        public UniversalGatewayService(MxProtocolDevice device, MxDeviceCommunication mxDeviceCommunication, Node node)
        {
            _mxDeviceCommunication = mxDeviceCommunication;

            GetNetworkContainers(device);

            SetAddressByUid(node, RS485ModeUid);
            SetAddressByUid(node, RoutingTableRecordUid);

            SetValueSizeByUid(node, RS485ModeUid);
            SetValueSizeByUid(node, RoutingTableRecordUid);

            // Only language modificators are kept whose low four bits of the cast header match a
            // supported modificator. The full cast value, not the masked one, is stored.
            _loc = node.Modificators
                .Where(mod => mod.IsLanguage() && SupportedLanguages.LanguageToModificator.Values.Any(m => m.Modificator == (SupportedLanguages.CastLanguage(mod.Header) & 0x0F)))
                .Select(m => SupportedLanguages.CastLanguage(m.Header))
                .OrderBy(t => t)
                .ToArray();
        }

        private void GetNetworkContainers(MxProtocolDevice device)
        {
            // установка масок мастером
            _uartMasterMask = NetworkContainersAnalyst.GetUartMasterMask(device);
            _ethernetMasterMask = NetworkContainersAnalyst.GetEthernetMasterMask(device);
        }

        /// <summary>
        /// Depth-first and recursive, it stops descending at a matching node. When several nodes
        /// match, each one overwrites the field, so the last one visited wins.
        /// </summary>
        private void SetAddressByUid(Node node, int uid)
        {
            if (node.UidType == uid)
            {
                switch (uid)
                {
                    case RS485ModeUid:
                        _RS485ModeAddress = GetRegister(node);
                        break;
                    case RoutingTableRecordUid:
                        _RoutingTableAddress = GetRegister(node);
                        break;
                }
            }
            else
            {
                foreach (var child in node.Children)
                {
                    SetAddressByUid(child, uid);
                }
            }
        }

        private void SetValueSizeByUid(Node node, int uid)
        {
            if (node.UidType == uid)
            {
                switch (uid)
                {
                    case RS485ModeUid:
                        // ValueSize is treated as a byte count, since the read path halves it to
                        // get the register count.
                        _RS485ModeValueSize = (int)node.Property.ValueSize;
                        break;
                    case RoutingTableRecordUid:
                        _RoutingTableRecordValueSize = (int)node.Property.ValueSize;
                        break;
                }
            }
            else
            {
                foreach (var child in node.Children)
                {
                    SetValueSizeByUid(child, uid);
                }
            }
        }

        private static ushort GetRegister(Node node)
        {
            // A null modificator value gives address 0. Otherwise, the value bytes are read as an
            // unsigned number of the modificator's size and narrowed to ushort.
            var mod = node.Modificators.FirstOrDefault(mod1 => mod1.Header == RegisterHeader);
            if (mod.Value == null) return 0;
            return Convert.ToUInt16(new UnsignedModbusConverter(mod.Size).Convert(mod.Value, false));
        }

        #endregion

        /// <summary>
        /// Writes the mode as one register at the RS-485 mode address of the device's Modbus slave
        /// address.
        /// </summary>
        public async Task SetMasterConfiguration(ushort mode)
        {
            try
            {
                try
                {
                    var modbusMaster = await _mxDeviceCommunication.GetModbusMaster();
                    await SetRs485ModeTask(modbusMaster, _mxDeviceCommunication.ModbusAddress, mode);
                    return;
                }
                finally
                {
                    _mxDeviceCommunication.ReleaseModbusMaster();
                }
            }
            catch (InvalidOperationException ex)
            {
                throw new DeviceOfflineException(_mxDeviceCommunication.Address, ex);
            }
            catch (System.IO.IOException ex)
            {
                JalmenexLogging.LogErrorMessage(typeof (UniversalGatewayService), "SetMasterConfiguration", String.Empty, ex.Message);
                throw new DeviceOfflineException(_mxDeviceCommunication.Address, ex);
            }
        }

        /// <summary>
        /// Being public, this method can be called with a master obtained elsewhere, outside the
        /// acquire and release pattern. Any failure becomes an IOException naming "mode" and the
        /// address, and the original exception is not attached.
        /// </summary>
        public async Task SetRs485ModeTask(ModbusMaster master, byte slaveAddress, ushort mode)
        {
            try
            {
                await master.WriteMultipleRegistersAsync(slaveAddress, _RS485ModeAddress, new ushort[] { mode });
            }
            catch (Exception)
            {
                throw new System.IO.IOException(string.Format(Resources.UniversalGateway_WritingError, "mode", _RS485ModeAddress));
            }
        }

        public async Task WriteRoutingTableRecord(string record, int recordIndex)
        {
            try
            {
                try
                {
                    var modbusMaster = await _mxDeviceCommunication.GetModbusMaster();
                    // WriteRecordTask waits again, so each write pauses twice for Timeout before
                    // the request.
                    await Task.Delay(Timeout);
                    await WriteRecordTask(modbusMaster, _mxDeviceCommunication.ModbusAddress, record, recordIndex);
                    return;
                }
                finally
                {
                    _mxDeviceCommunication.ReleaseModbusMaster();
                }
            }
            catch (InvalidOperationException ex)
            {
                throw new DeviceOfflineException(_mxDeviceCommunication.Address, ex);
            }
            catch (System.IO.IOException ex)
            {
                JalmenexLogging.LogErrorMessage(typeof (UniversalGatewayService), "WriteRoutingTableRecord", String.Empty, ex.Message);
                throw new DeviceOfflineException(_mxDeviceCommunication.Address, ex);
            }
        }
		
        private async Task WriteRecordTask(ModbusMaster master, byte slaveAddress, string record, int recordIndex)
        {
            try
            {
                // The record string is encoded to bytes for the record size and the collected
                // languages, then packed into Modbus registers.
                var converter = new StringConverter(_RoutingTableRecordValueSize, _loc);
                var recordRaw = (byte[])converter.ConvertBack(record);

                // Each record spans size/2 registers from the table base. For example, base 1000,
                // size 32 and index 3 give 1000 + 96/2 = 1048. A negative result or one above
                // 65535 makes Convert.ToUInt16 throw, and that becomes the IOException below.
                var recordAddress = Convert.ToUInt16(_RoutingTableAddress + _RoutingTableRecordValueSize * recordIndex / 2);
                await Task.Delay(Timeout);
                await master.WriteMultipleRegistersAsync(slaveAddress, recordAddress, recordRaw.ToModbusUshorts());
            }
            catch (Exception)
            {
                // The address in the message is computed as an int without conversion, so it is
                // reported even when it was out of range.
                throw new System.IO.IOException(string.Format(Resources.UniversalGateway_WritingError, "record", _RoutingTableAddress + _RoutingTableRecordValueSize * recordIndex / 2));
            }
        }

        public async Task<string> ReadRoutingTableRecord(int recordIndex)
        {
            try
            {
                try
                {
                    var modbusMaster = await _mxDeviceCommunication.GetModbusMaster();
                    await Task.Delay(Timeout);
                    return await ReadRecordTask(modbusMaster, _mxDeviceCommunication.ModbusAddress, recordIndex);
                }
                finally
                {
                    _mxDeviceCommunication.ReleaseModbusMaster();
                }
            }
            catch (InvalidOperationException ex)
            {
                throw new DeviceOfflineException(_mxDeviceCommunication.Address, ex);
            }
            catch (System.IO.IOException ex)
            {
                JalmenexLogging.LogErrorMessage(typeof(UniversalGatewayService), "ReadRoutingTableRecord", String.Empty, ex.Message);
                throw new DeviceOfflineException(_mxDeviceCommunication.Address, ex);
            }
        }

        private async Task<string> ReadRecordTask(ModbusMaster master, byte slaveAddress, int recordIndex)
        {
            
            try
            {
                var converter = new StringConverter(_RoutingTableRecordValueSize, _loc);

                var recordAddress = Convert.ToUInt16(_RoutingTableAddress + _RoutingTableRecordValueSize * recordIndex / 2);
                await Task.Delay(Timeout);
                // The register count is half the byte size, truncated, so 32 bytes read 16
                // registers. The registers are unpacked back to bytes before decoding.
                var bytes = await master.ReadHoldingRegistersAsync(slaveAddress, recordAddress, (ushort)(_RoutingTableRecordValueSize / 2));
                return (string)converter.Convert(bytes.FromModbusUshorts(), false);
            }
            catch (Exception)
            {
                // The first format slot is filled with an empty string, and only the address
                // identifies the failed record.
                throw new System.IO.IOException(string.Format(Resources.UniversalGateway_ReadingError, "", _RoutingTableAddress + _RoutingTableRecordValueSize * recordIndex / 2));
            }
        }
    }
}
