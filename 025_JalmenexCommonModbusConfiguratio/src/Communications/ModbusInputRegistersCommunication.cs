/*
 * Reads input registers, which the device offers for reading only. The shared RegistersToBytes
 * converts them to bytes, which go to the converter with the previous value. WriteData always
 * throws NotSupportedException carrying the parameter's text form, and the write function name
 * stays empty.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Jalmenex.Common.ModbusConfigurations.Converters;
using Modbus.Device;

namespace Jalmenex.Common.ModbusConfigurations.Communications
{
    /// <summary>
    /// Input registers: read-only, function 4.
    /// </summary>
    [DataContract]
    public class ModbusInputRegistersCommunication : ModbusRegistersCommunication
    {
        /// <summary>
        /// Defaults match the holding-register communication: no byte swap inside a register, and
        /// the least significant register first.
        /// </summary>
        public ModbusInputRegistersCommunication(string name, object id, ushort? modbusAddress, uint dataLength,
            int identityHash, IModbusValueConverter converter, bool isLittleEndian = false, bool isLittleEndianWords = true)
            : base(name, id, modbusAddress, dataLength, identityHash, converter, isLittleEndian, isLittleEndianWords)
        {
        }

        public override string ReadFunctionName => nameof(ModbusMaster.ReadInputRegisters);

        public override string WriteFunctionName => string.Empty;

        public override Task WriteData(ModbusMaster master, byte slaveAddress, object value)
        {
            throw new NotSupportedException(ToString());
        }

        public override async Task<object> ReadData(ModbusMaster master, byte slaveAddress, object oldValue)
        {
            var registers = await master.ReadInputRegistersAsync(slaveAddress, ModbusAddress.Value, DataLength);
            return Converter.Update(RegistersToBytes(registers), oldValue);
        }
    }
}
