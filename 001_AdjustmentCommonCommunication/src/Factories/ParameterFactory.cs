/*
 * Converts a parameter from the configuration tree into the runtime parameter the device layer
 * uses. Convert hands off to CreateParameter, which parses the type and view names into enums and
 * builds the matching Modbus accessor, passing other communication kinds to the overload that
 * takes the whole parameter. It then recasts the stored default value to the runtime form of the
 * type. Unknown type or view names throw, so one bad entry stops that parameter's conversion.
 */
using System;
using System.Linq;
using Adjustment.CommonCommunication.DeviceStructs;
using Adjustment.ModbusConfigurations;
using CalibrationUtilityTool.CommonObject.ConfigurationClasses;
using CalibrationUtilityTool.CommonObject.Communication;
using CalibrationUtilityTool.CommonObject.ValueTypes;
using CalibrationUtilityTool.Config.Logging;
using Calibration.Configuration.DataTypes;
using Calibration.Configuration.Communications;
using Calibration.Configuration.TreeNodes;
using Adjustment.ModbusConfigurations.Communications;
using ConfigParameter = Calibration.Configuration.TreeNodes.Parameter;
using CommonParameter = CalibrationUtilityTool.CommonObject.ConfigurationClasses.Parameter;


namespace Adjustment.CommonCommunication.Factories
{
    internal partial class ParameterFactory : IParameterConvertor
    {
        /// <summary>
        /// Entry point required by IParameterConvertor; all the work happens in CreateParameter.
        /// </summary>
        public CommonParameter Convert(ConfigParameter parameter)
        {
            return CreateParameter(parameter);
        }

        private CommonParameter CreateParameter(ConfigParameter configParameter)
        {
            // Type and view are resolved first because both the accessor's converter and the
            // default value conversion depend on them.
            ElementType type = GetType(configParameter.ValueType);
            DesiredViewType desired = GetDesiredView(configParameter.DesiredView);
            // A Modbus description is mapped to a register or coil accessor, which comes back null
            // when it names no usable read or write command.
            IParametersCommunication communication = configParameter.Communication is ModbusCommunication
                ? CreateCommunication((ModbusCommunication)configParameter.Communication, configParameter.Name, type, desired)
                : CreateCommunication(configParameter, type);
            object defaultValue = ConvertDefaultValue(configParameter.DefaultValue, type);
            return new CommonParameter(configParameter.Name,type, communication, defaultValue);
        }
        
        private static ElementType GetType(string valueType)
        {
            ConfigValueType dataType;
            // Parsing ignores case, so "double" and "DOUBLE" both match. A name that is not a
            // member fails here, with the text itself as the exception message.
            if (!System.Enum.TryParse(valueType, true, out dataType))
            {
                throw new ArgumentException(valueType);
            }
            // Enum.TryParse also accepts numeric text, so an undefined number such as "99" parses,
            // misses every case and ends in the default ArgumentOutOfRangeException.
            switch (dataType)
            {
                case ConfigValueType.Double:
                    return ElementType.Double;
                case ConfigValueType.UintVarField:
                    return ElementType.Unit;
                case ConfigValueType.ULong:
                    return ElementType.ULong;
                case ConfigValueType.String:
                    return ElementType.String;
                case ConfigValueType.Enumeration:
                    return ElementType.Enum;
                case ConfigValueType.Boolean:
                    return ElementType.Boolean;
                case ConfigValueType.Long:
                    return ElementType.Long;
                case ConfigValueType.Date:
                    return ElementType.Date;
                case ConfigValueType.FixedPoint:
                    return ElementType.FixPoint;
                default:
                    throw new ArgumentOutOfRangeException(valueType);
            }
        }

        private static DesiredViewType GetDesiredView(string valueType)
        {
            // A missing view setting counts as Default rather than as an error.
            if (string.IsNullOrEmpty(valueType))
            {
                valueType = DesiredView.Default.ToString();
            }
            DesiredView dataType;
            // Case is ignored here too; text that fails to parse is logged as a warning before the
            // exception is thrown.
            if (!System.Enum.TryParse(valueType, true, out dataType))
            {
                JalmenexLogging.LogWarnMessage(typeof(ParameterFactory), "GetDesiredView", valueType, "Parameter valueType mismatch", string.Empty);
                throw new ArgumentException(valueType);
            }
            switch (dataType)
            {
                case DesiredView.Default:
                    return DesiredViewType.Default;
                case DesiredView.HexadecimalView:
                    return DesiredViewType.Hexadecimal;
                default:
                    throw new ArgumentOutOfRangeException(valueType);
            }
        }

        /// <summary>
        /// Recasts the configuration's stored default into the runtime representation for the
        /// resolved element type. The input is typed object, so the casting branches expect the
        /// configuration to hold the matching type and throw InvalidCastException otherwise.
        /// </summary>
        private static object ConvertDefaultValue(object configurationValue, ElementType type)
        {
            switch (type)
            {
                case ElementType.Double:
                    // Double parameters keep their default as decimal, not double.
                    return System.Convert.ToDecimal(configurationValue);
                case ElementType.FixPoint:
                    // The configuration FixPoint is rebuilt as the runtime FixPoint, keeping its
                    // point position and passing its value as a long.
                    var value = (Calibration.Configuration.DataTypes.FixPoint)configurationValue;
                    return new CalibrationUtilityTool.CommonObject.ValueTypes.FixPoint((long)value.Value, value.PointPosition);
                case ElementType.Unit:
                    return System.Convert.ToUInt64(configurationValue);
                case ElementType.Long:
                    return System.Convert.ToInt64(configurationValue);
                case ElementType.Enum:
                    // Each configured entry becomes a runtime Enum made from its name and id.
                    var enumValues =
                        ((Enumeration)configurationValue).Values.Select(e => new CalibrationUtilityTool.CommonObject.ValueTypes.Enum(e.Name, e.Id)).ToList();
                    // Choices are ordered by Value, but the default is the first entry in
                    // configuration order. For example, ids 3 then 1 give the choices [1, 3] with
                    // 3 as the default. An enumeration with no entries makes First throw
                    // InvalidOperationException.
                    return new CalibrationUtilityTool.CommonObject.ValueTypes.EnumValue(enumValues.OrderBy(en=>en.Value).ToList(), enumValues.First());
                case ElementType.ULong:
                // These types are returned as stored, with no conversion.
                case ElementType.Boolean:
                case ElementType.Date:
                case ElementType.DateTime:
                    return configurationValue;
                case ElementType.String:
                    // Null, empty and whitespace-only strings all become string.Empty; any other
                    // string is kept untouched, surrounding spaces included.
                    return !string.IsNullOrWhiteSpace(((string)configurationValue))
                        ? configurationValue
                        : string.Empty;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Maps the configured Modbus commands to an accessor class. When a write command exists,
        /// it alone chooses the class; the read command is consulted only for read-only parameters.
        /// The final boolean is true only for ForceSingleCoil and PreSetSingleRegister. Byte-order
        /// settings reach only the register classes, never coils or discrete inputs.
        /// </summary>
        private static IParametersCommunication CreateCommunication(ModbusCommunication communication, string paramName,
            ElementType type, DesiredViewType desired)
        {
            // With neither command the parameter has no device access, so null is returned before
            // any converter is built.
            if (communication.ModbusReadCommand == null && communication.ModbusWriteCommand == null)
            {
                return null;
            }
            // The converter size is twice Length, since a register holds two bytes: Length 4 gives
            // an 8-byte value.
            var converter = ModbusConverterFactory.GetConverter(
                            type, communication.Length*2, desired,ErrorCodeStringCollection.Strings);
            if (communication.ModbusWriteCommand == null)
            {
                if (communication.ModbusReadCommand != null)
                    switch (communication.ModbusReadCommand.Value)
                    {
                        case ModbusReadCommand.ReadCoilStatus:
                            return new ModbusCoilsCommunication(
                                paramName,
                                communication.Id, communication.Registry, communication.Length, converter,
                                false);
                        case ModbusReadCommand.ReadInputStatus:
                            return new ModbusDiscreteInputsCommunication(
                                paramName,
                                communication.Id,
                                communication.Registry,
                                communication.Length,
                                converter,
                                false, true);

                        case ModbusReadCommand.ReadHoldingRegisters:
                            return new ModbusHoldingRegistryCommunication(
                                paramName,
                                communication.Id,
                                communication.Registry,
                                communication.Length,
                                converter,
                                false, communication.IsLittleEndian, communication.IsLittleEndianWords);
                        case ModbusReadCommand.ReadInputRegisters:
                            return
                                new ModbusInputRegistersCommunication(
                                    paramName,
                                    communication.Id,
                                    communication.Registry,
                                    communication.Length,
                                    converter,
                                    communication.IsLittleEndian, communication.IsLittleEndianWords);
                        default:
                            break;
                    }
                // A read-only parameter whose read command matches none of the four handled values
                // also yields null.
                return null;
            }
            switch (communication.ModbusWriteCommand.Value)
            {
                case ModbusWriteCommand.ForceCoil:
                    return new ModbusCoilsCommunication(paramName,
                    communication.Id, communication.Registry, communication.Length, converter,
                    false);
                case ModbusWriteCommand.PreSetHoldingRegisters:
                    return new ModbusHoldingRegistryCommunication(paramName,
                    communication.Id,
                    communication.Registry,
                    communication.Length,
                    converter, false, communication.IsLittleEndian, communication.IsLittleEndianWords);
                case ModbusWriteCommand.ForceSingleCoil:
                    return new ModbusCoilsCommunication(
                    paramName,
                    communication.Id,
                    communication.Registry,
                    communication.Length,
                    converter,
                    true);
                case ModbusWriteCommand.PreSetSingleRegister:
                    return new ModbusHoldingRegistryCommunication(
                    paramName,
                    communication.Id,
                    communication.Registry,
                    communication.Length,
                    converter,
                    true, communication.IsLittleEndian, communication.IsLittleEndianWords);
                // An unhandled write command also yields null, leaving the parameter without
                // communication.
                default:
                    return null;
            }
        }
    }
}
