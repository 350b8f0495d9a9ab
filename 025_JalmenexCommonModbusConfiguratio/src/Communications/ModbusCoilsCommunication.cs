/*
 * Reads and writes Modbus coils through a ModbusMaster, moving bits between the bool arrays the
 * library uses and the packed bytes the value converter works on. ReadData fetches DataLength
 * coils and packs them with BitsToBytes, then calls Converter.Update with the previous value.
 * WriteData unpacks the converter's bytes with BytesToBits and sends either all coils or only the
 * first, depending on the write-multiple flag. The read-only flag blocks writes. The
 * discrete-inputs communication reuses the static packing helpers.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Jalmenex.Common.ModbusConfigurations.Converters;
using Modbus.Device;

namespace Jalmenex.Common.ModbusConfigurations.Communications
{
    /// <summary>
    /// Coils: read with function 1, written with 5 (single) or 15 (multiple). DataLength counts
    /// coils; the converter sees them packed into bytes, first coil in the lowest bit.
    /// </summary>
    [DataContract]
    public class ModbusCoilsCommunication : ModbusParameterCommunication
    {
        [DataMember] private readonly bool _isWriteMultiple;
        [DataMember] private readonly bool _readOnly;

        public ModbusCoilsCommunication(string name, object id, ushort? modbusAddress, uint dataLength,
            int identityHash, IModbusValueConverter converter, bool isWriteMultiple = false, bool readOnly = false)
            : base(name, id, modbusAddress, dataLength, identityHash, converter)
        {
            _isWriteMultiple = isWriteMultiple;
            _readOnly = readOnly;
        }

        public override string ReadFunctionName => nameof(ModbusMaster.ReadCoils);

        /// <summary>
        /// Read-only takes precedence over the multiple flag and yields an empty name whatever
        /// _isWriteMultiple holds.
        /// </summary>
        public override string WriteFunctionName => _readOnly
            ? string.Empty
            : _isWriteMultiple ? nameof(ModbusMaster.WriteMultipleCoils) : nameof(ModbusMaster.WriteSingleCoil);

        public override async Task WriteData(ModbusMaster master, byte slaveAddress, object value)
        {
            if (_readOnly)
            {
                throw new NotSupportedException(ToString());
            }
            var coils = BytesToBits(Converter.ConvertBack(value), DataLength);
            if (_isWriteMultiple)
            {
                await master.WriteMultipleCoilsAsync(slaveAddress, ModbusAddress.Value, coils);
            }
            else
            {
                // Single-coil mode sends only the lowest bit of the first byte. Every other bit
                // the converter produced is dropped.
                await master.WriteSingleCoilAsync(slaveAddress, ModbusAddress.Value, coils[0]);
            }
        }

        public override async Task<object> ReadData(ModbusMaster master, byte slaveAddress, object oldValue)
        {
            var coils = await master.ReadCoilsAsync(slaveAddress, ModbusAddress.Value, DataLength);
            return Converter.Update(BitsToBytes(coils), oldValue);
        }

        internal static byte[] BitsToBytes(bool[] bits)
        {
            // Rounds up to whole bytes: 10 coils give (10+7)/8 = 2 bytes, and the top six bits of
            // the second byte stay zero.
            var bytes = new byte[(bits.Length + 7) / 8];
            new BitArray(bits).CopyTo(bytes, 0);
            return bytes;
        }

        internal static bool[] BytesToBits(byte[] bytes, int count)
        {
            // Pads with false when the converter returns too few bytes and cuts extra bits, so
            // exactly count entries come back. One byte 0x05 with count 3 gives true, false, true.
            return new BitArray(bytes).Cast<bool>().Concat(Enumerable.Repeat(false, count)).Take(count).ToArray();
        }
    }
}
