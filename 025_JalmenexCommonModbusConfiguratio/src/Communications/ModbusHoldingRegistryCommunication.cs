/*
 * Reads and writes holding registers through a ModbusMaster. ReadData fetches DataLength registers
 * and turns them into the converter's byte layout with the base RegistersToBytes. WriteData asks
 * the converter for bytes, splits them into DataLength registers with BytesToRegisters, and sends
 * either all of them or only the first. Unlike coils, multiple writes are the default. Byte and
 * word order come from the two endianness flags passed to the base.
 */
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Jalmenex.Common.ModbusConfigurations.Converters;
using Modbus.Device;

namespace Jalmenex.Common.ModbusConfigurations.Communications
{
    /// <summary>
    /// Holding registers: read with function 3, written with 6 (single) or 16 (multiple).
    /// </summary>
    [DataContract]
    public class ModbusHoldingRegistryCommunication : ModbusRegistersCommunication
    {
        [DataMember] private readonly bool _isWriteMultiple;

        public ModbusHoldingRegistryCommunication(string name, object id, ushort? modbusAddress, uint dataLength,
            int identityHash, IModbusValueConverter converter, bool isWriteMultiple = true, bool isLittleEndian = false,
            bool isLittleEndianWords = true)
            : base(name, id, modbusAddress, dataLength, identityHash, converter, isLittleEndian, isLittleEndianWords)
        {
            _isWriteMultiple = isWriteMultiple;
        }

        public override string ReadFunctionName => nameof(ModbusMaster.ReadHoldingRegisters);

        public override string WriteFunctionName =>
            _isWriteMultiple ? nameof(ModbusMaster.WriteMultipleRegisters) : nameof(ModbusMaster.WriteSingleRegister);

        public override async Task WriteData(ModbusMaster master, byte slaveAddress, object value)
        {
            var registers = BytesToRegisters(Converter.ConvertBack(value));
            if (_isWriteMultiple)
            {
                await master.WriteMultipleRegistersAsync(slaveAddress, ModbusAddress.Value, registers);
            }
            else
            {
                // Single-register mode sends registers[0] only. With little-endian words that is
                // the lowest 16 bits of the value; otherwise it is the highest.
                await master.WriteSingleRegisterAsync(slaveAddress, ModbusAddress.Value, registers[0]);
            }
        }

        public override async Task<object> ReadData(ModbusMaster master, byte slaveAddress, object oldValue)
        {
            var registers = await master.ReadHoldingRegistersAsync(slaveAddress, ModbusAddress.Value, DataLength);
            return Converter.Update(RegistersToBytes(registers), oldValue);
        }
    }
}
