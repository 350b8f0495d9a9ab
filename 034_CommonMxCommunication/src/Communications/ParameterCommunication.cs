using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.ExtensionMethods;
using CommonMxCommunication.Interfaces;
using Configurer.CommonObjects.CommunicationClasses;
using Modbus.Device;

namespace CommonMxCommunication.Communications
{
    /// <summary>
    /// Where a parameter of an MX device lives: its index in the device (the Id, a boxed int, as the
    /// status and archive files name it) and its holding registers. Values travel in holding
    /// registers, the high byte first in each register and the low word first (the byte order
    /// the protocol table states); the converters take the value's bytes little-endian.
    /// </summary>
    [DataContract]
    public class ParameterCommunication : IParametersCommunication
    {
        [DataMember] private readonly int _index;

        [DataMember] private readonly ushort? _modbusRegistry;

        /// <summary>
        /// Size of the value: bytes, or bits for an enum.
        /// </summary>
        [DataMember] private readonly int _valueLength;

        [DataMember] private readonly ValueTypes _valueType;

        [DataMember] private readonly IModbusValueConverter _converter;

        public ParameterCommunication(int index, ushort? modbusRegistry, int valueLength, ValueTypes valueType, IModbusValueConverter converter)
        {
            _index = index;
            _modbusRegistry = modbusRegistry;
            _valueLength = valueLength;
            _valueType = valueType;
            _converter = converter;
        }

        public object Id => _index;

        [IgnoreDataMember]
        public List<Type> KnownTypes => new List<Type> { typeof(ParameterCommunication) };

        public ushort? ModbusRegistry => _modbusRegistry;

        public IModbusValueConverter Converter => _converter;

        /// <summary>
        /// Bytes the value takes in the registers.
        /// </summary>
        public int ValueBytesLength => _valueType == ValueTypes.Enum ? (_valueLength + 7) / 8 : _valueLength;

        public ushort WordsLength => (ushort)((ValueBytesLength + 1) / 2);

        public string DataType => _converter?.ValueType ?? string.Empty;

        /// <summary>
        /// Reads the value from the device. Without a register or converter the old value is
        /// returned.
        /// </summary>
        public async Task<object> ReadRegistry(ModbusMaster master, byte slaveAddress, object oldValue)
        {
            if (!_modbusRegistry.HasValue || _converter == null)
            {
                return oldValue;
            }

            var registers = await master.ReadHoldingRegistersAsync(slaveAddress, _modbusRegistry.Value, WordsLength);
            var rawValue = registers.FromModbusUshorts().Take(ValueBytesLength).ToArray();
            return oldValue == null ? _converter.Convert(rawValue) : _converter.Update(rawValue, oldValue);
        }

        public async Task WriteRegistry(ModbusMaster master, byte slaveAddress, object value)
        {
            if (!_modbusRegistry.HasValue || _converter == null)
            {
                throw new NotSupportedException(ToString());
            }

            var rawValue = _converter.ConvertBack(value);
            await master.WriteMultipleRegistersAsync(slaveAddress, _modbusRegistry.Value, rawValue.ToModbusUshorts());
        }

        public override bool Equals(object obj)
        {
            var other = obj as ParameterCommunication;
            return other != null && _index == other._index && _modbusRegistry == other._modbusRegistry
                   && _valueLength == other._valueLength && _valueType == other._valueType;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = _index;
                hashCode = (hashCode * 397) ^ _modbusRegistry.GetHashCode();
                hashCode = (hashCode * 397) ^ _valueLength;
                return (hashCode * 397) ^ (int)_valueType;
            }
        }

        public override string ToString()
        {
            return _modbusRegistry != null ? $"{_index}, registry:{_modbusRegistry.Value:X}" : _index.ToString();
        }
    }
}
