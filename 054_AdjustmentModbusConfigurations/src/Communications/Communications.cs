/*
 * Wraps the four Modbus data kinds of the shared ModbusConfigurations library as the calibration
 * tool's IParametersCommunication. Each constructor passes its arguments to the base class and
 * uses the Guid's hash code as the extra integer argument. Each class exposes the base Id as a
 * Guid through an explicit interface member.
 */
using System;
using Jalmenex.Common.ModbusConfigurations.Converters;
using IParametersCommunication = CalibrationUtilityTool.CommonObject.Communication.IParametersCommunication;
using Jc = Jalmenex.Common.ModbusConfigurations.Communications;

namespace Adjustment.ModbusConfigurations.Communications
{
    /// <summary>
    /// Holding registers (025) as a calibration tool parameter communication; isSingle writes with
    /// function 6 instead of 16.
    /// </summary>
    public class ModbusHoldingRegistryCommunication : Jc.ModbusHoldingRegistryCommunication, IParametersCommunication
    {
        /// <summary>
        /// isSingle is inverted before it reaches the base, so the default false passes true.
        /// isLittleEndian defaults to false and isLittleEndianWords to true.
        /// </summary>
        public ModbusHoldingRegistryCommunication(string name, Guid id, ushort modbusAddress, uint dataLength,
            IModbusValueConverter converter, bool isSingle = false, bool isLittleEndian = false, bool isLittleEndianWords = true)
            : base(name, id, modbusAddress, dataLength, id.GetHashCode(), converter, !isSingle, isLittleEndian, isLittleEndianWords)
        {
        }

        /// <summary>
        /// The cast works only while the base Id holds the Guid given to the constructor; any other
        /// value makes this getter throw InvalidCastException.
        /// </summary>
        Guid IParametersCommunication.Id => (Guid) Id;
    }

    /// <summary>
    /// Coils (025); isSingle writes with function 5 instead of 15.
    /// </summary>
    public class ModbusCoilsCommunication : Jc.ModbusCoilsCommunication, IParametersCommunication
    {
        public ModbusCoilsCommunication(string name, Guid id, ushort modbusAddress, uint dataLength,
            IModbusValueConverter converter, bool isSingle)
            : base(name, id, modbusAddress, dataLength, id.GetHashCode(), converter, !isSingle)
        {
        }

        Guid IParametersCommunication.Id => (Guid) Id;
    }

    /// <summary>
    /// Discrete inputs (025): read only.
    /// </summary>
    public class ModbusDiscreteInputsCommunication : Jc.ModbusDiscreteInputsCommunication, IParametersCommunication
    {
        /// <summary>
        /// readOnly is passed to the base as given, without the inversion that the writable kinds
        /// apply to isSingle.
        /// </summary>
        public ModbusDiscreteInputsCommunication(string name, Guid id, ushort modbusAddress, uint dataLength,
            IModbusValueConverter converter, bool isSingle, bool readOnly)
            : base(name, id, modbusAddress, dataLength, id.GetHashCode(), converter, readOnly)
        {
        }

        Guid IParametersCommunication.Id => (Guid) Id;
    }

    /// <summary>
    /// Input registers (025): read only.
    /// </summary>
    public class ModbusInputRegistersCommunication : Jc.ModbusInputRegistersCommunication, IParametersCommunication
    {
        /// <summary>
        /// There is no write-mode flag here; only the two byte-order flags follow the converter,
        /// with the same defaults as the holding registers.
        /// </summary>
        public ModbusInputRegistersCommunication(string name, Guid id, ushort modbusAddress, uint dataLength,
            IModbusValueConverter converter, bool isLittleEndian = false, bool isLittleEndianWords = true)
            : base(name, id, modbusAddress, dataLength, id.GetHashCode(), converter, isLittleEndian, isLittleEndianWords)
        {
        }

        Guid IParametersCommunication.Id => (Guid) Id;
    }
}
