/*
 * Abstract base describing one serializable Modbus parameter: its name, Id, optional register
 * address, length, byte and word order, and the converter that maps raw bytes to values.
 * Subclasses supply the read and write function names and perform the actual transfer through a
 * ModbusMaster. Equality and hashing depend only on address, length and Id, so parameters with
 * matching values for those three compare equal in collections.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Configurer.CommonObjects.CommunicationClasses;
using Jalmenex.Common.ModbusConfigurations.Converters;
using Jalmenex.CommonConfiguration.Extensions;

namespace Jalmenex.Common.ModbusConfigurations.Communications
{
    [DataContract]
    public abstract class ModbusParameterCommunication : IParametersCommunication
    {
        /// <summary>
        /// Nullable: when no address is set, ToString falls back to the name alone.
        /// </summary>
        [DataMember] private readonly ushort? _modbusAddress;

        [DataMember] private readonly ushort _dataLength;
        [DataMember] private readonly IModbusValueConverter _converter;
        [DataMember] private readonly string _name;
        [DataMember] private readonly bool _isLittleEndian;
        [DataMember] private readonly bool _isLittleEndianWords;

        public string Name
        {
            get { return _name; }
        }

        public IModbusValueConverter Converter
        {
            get { return _converter; }
        }

        public string DataType
        {
            get { return _converter.ValueType; }
        }

        public ushort DataLength
        {
            get { return _dataLength; }
        }

        public ushort? ModbusAddress
        {
            get { return _modbusAddress; }
        }

        public bool IsLittleEndian
        {
            get { return _isLittleEndian; }
        }

        public bool IsLittleEndianWords
        {
            get { return _isLittleEndianWords; }
        }

        [IgnoreDataMember]
        public List<Type> KnownTypes
        {
            // Builds a fresh list holding only the base type on every call; IgnoreDataMember keeps
            // it out of the serialized data.
            get { return new List<Type> {typeof (ModbusParameterCommunication)}; }
        }

        [DataMember]
        public object Id { get; private set; }

        [DataMember]
        private int _hashIdentity { get; set; }

        public int GetIdentityHashCode(object value)
        {
            // Mixes the stored identity hash with the value's hash from the CalculateHash
            // extension; for example, identity 2 and value hash 5 give 17 + 46 + 115 = 178.
            return 17 + 23*_hashIdentity + 23*value.CalculateHash();
        }

        public abstract string ReadFunctionName { get; }
        public abstract string WriteFunctionName { get; }
        public abstract Task WriteData(Modbus.Device.ModbusMaster master, byte slaveAddress, object value);
        public abstract Task<object> ReadData(Modbus.Device.ModbusMaster master, byte slaveAddress, object oldValue);


        protected ModbusParameterCommunication(string name, object id, ushort? modbusAddress, uint dataLength,
            int identityHash, IModbusValueConverter converter, bool isLittleEndian = false,
            bool isLittlEndianWords = true)
        {
            _name = name;
            Id = id;
            _modbusAddress = modbusAddress;
            // The uint length is narrowed to ushort; in the default unchecked context a length of
            // 65536 becomes 0.
            _dataLength = (ushort) dataLength;
            _isLittleEndian = isLittleEndian;
            // Defaults are big-endian bytes but little-endian word order.
            _isLittleEndianWords = isLittlEndianWords;
            _hashIdentity = identityHash;
            _converter = converter;
        }

        public override bool Equals(object obj)
        {
            var other = obj as ModbusParameterCommunication;
            if (other == null) return false;
            return Equals(other);
        }

        protected bool Equals(ModbusParameterCommunication other)
        {
            // Name, converter, byte order and identity hash are ignored here, and Id must be
            // non-null or this throws.
            return _modbusAddress == other._modbusAddress && _dataLength == other._dataLength && Id.Equals(other.Id);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Hashes the same three fields Equals compares, so equal instances share a hash; a
                // missing address contributes 0.
                int hashCode = _modbusAddress.GetHashCode();
                hashCode = (hashCode*397) ^ _dataLength.GetHashCode();
                hashCode = (hashCode*397) ^ Id.GetHashCode();
                return hashCode;
            }
        }

        public override string ToString()
        {
            // The address is shown in uppercase hex, so a parameter named Speed at address 16
            // prints "Speed, registry:10".
            return _modbusAddress != null ? string.Format("{0}, registry:{1}", Name, _modbusAddress.Value.ToString("X")) : Name;
        }
    }
}
