/*
 * Reads discrete inputs, single bits the device only lets you read. They are packed into bytes by
 * the coils communication's BitsToBytes before reaching the value converter. Writing throws
 * NotSupportedException, and the write function name is empty.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Jalmenex.Common.ModbusConfigurations.Converters;
using Modbus.Device;

namespace Jalmenex.Common.ModbusConfigurations.Communications
{
    /// <summary>
    /// Discrete inputs: read-only, function 2; packed like coils.
    /// </summary>
    [DataContract]
    public class ModbusDiscreteInputsCommunication : ModbusParameterCommunication
    {
        public ModbusDiscreteInputsCommunication(string name, object id, ushort? modbusAddress, uint dataLength,
            int identityHash, IModbusValueConverter converter, bool readOnly = true)
            : base(name, id, modbusAddress, dataLength, identityHash, converter)
        {
        }

        public override string ReadFunctionName => nameof(ModbusMaster.ReadInputs);

        public override string WriteFunctionName => string.Empty;

        public override Task WriteData(ModbusMaster master, byte slaveAddress, object value)
        {
            throw new NotSupportedException(ToString());
        }

        public override async Task<object> ReadData(ModbusMaster master, byte slaveAddress, object oldValue)
        {
            var inputs = await master.ReadInputsAsync(slaveAddress, ModbusAddress.Value, DataLength);
            // Handing over the old value lets converters such as fix-point and enum keep their
            // point position or their list of possible values.
            return Converter.Update(ModbusCoilsCommunication.BitsToBytes(inputs), oldValue);
        }
    }
}
