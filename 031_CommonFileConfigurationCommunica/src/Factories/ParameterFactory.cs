/*
 * Builds a configurer Parameter from a configuration tree parameter. Access rights, element type
 * and desired view come first, because the element type drives both the converter choice for the
 * communication and the conversion of the default value. Modbus communications are built here with
 * a Modbus converter; all others go through JalmenexConverterFactory. The converted default, the
 * validator and the options then feed the attributes, and everything is passed to the Parameter
 * constructor.
 */
using System;
using System.Linq;
using System.Net;
using Jalmenex.CommonConfiguration.Communications;
using Jalmenex.CommonConfiguration.DataTypes;
using Jalmenex.CommonConfiguration.TreeNodes;
using CommonFileConfigurationCommunication.Communications;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.Common.ModbusConfigurations.Converters;
using Jalmenex.Common.ModbusConfigurations.Communications;
using Jalmenex.CommonConfiguration;
using Enum = Configurer.CommonObjects.ValueTypes.Enum;
using System.Text;
using FixPoint = Configurer.CommonObjects.ValueTypes.FixPoint;
using System.Net.NetworkInformation;
using Configurer.CommonObjects.ValueTypes;
using Configurer.CommonObjects.Interfaces;

namespace CommonFileConfigurationCommunication.Factories
{
    internal static class ParameterFactory
    {
        internal static Configurer.CommonObjects.ConfigurationClasses.Parameter CreateParameter(Jalmenex.CommonConfiguration.TreeNodes.Parameter configParameter, ParameterCatalogue parent)
        {
            AccessRights accessRights = GetAccessRights(configParameter.IsReadOnly, configParameter.IsVisible);
            ElementType type = GetType(configParameter.ValueType, configParameter.DesiredView);
            ElementDesiredView desiredView = GetDesiredView(configParameter.DesiredView);

            // The Modbus branch can return null when no usable command is configured; every other
            // communication is treated as Jalmenex and may throw on a type mismatch.
            Configurer.CommonObjects.CommunicationClasses.IParametersCommunication communication =
                configParameter.Communication is ModbusCommunication ? CreateCommunication((ModbusCommunication)configParameter.Communication, configParameter.Name, type) : CreateCommunication(configParameter, type);
            var defaultValue = ConvertDefaultValue(configParameter.DefaultValue, type);

            IValidator validator;
            // With no configured validator, one is generated from the element type and byte length
            // only for ReadWrite parameters; ReadOnly and Hidden ones get none. A configured
            // validator is used whatever the access rights.
            if (configParameter.Validator == null)
            {
                validator = accessRights == AccessRights.ReadWrite ? ValidatorFactory.CreateValidator(type, GetDataLength(communication)) : null;
            }
            else
            {
                validator = ValidatorFactory.CreateValidator(configParameter.Validator);
            }



            var options = OptionsFactory.CreateOptions(configParameter.Options);
            // Attributes take the converted default and the validator, so both must exist before
            // this call.
            var attributes = AttributeFactory.CreateAttrubutes(type, defaultValue, configParameter.Suffix, validator);

            return new Configurer.CommonObjects.ConfigurationClasses.Parameter(configParameter.Name, accessRights, type, attributes, options, communication, defaultValue, parent, validator, desiredView, configParameter.Suffix, configParameter.IsOperative, configParameter.UniqueId);
        }

        #region Data preparing

        /// <summary>
        /// Only Modbus parameter communications report a length, doubled here as the converter size
        /// is doubled below: DataLength 3 gives 6. Any other communication, including null, which
        /// matches no type pattern, gives null.
        /// </summary>
        private static int? GetDataLength(IParametersCommunication communication)
        {
            switch (communication)
            {
                case Jalmenex.Common.ModbusConfigurations.Communications.ModbusParameterCommunication communicarion:
                    return communicarion.DataLength * 2;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Parsing ignores case; null or unknown text falls back to Default. Enum.TryParse also
        /// accepts numeric strings, even ones that name no member.
        /// </summary>
        private static ElementDesiredView GetDesiredView(string desiredView)
        {
            ElementDesiredView retValue;           

            if (System.Enum.TryParse<ElementDesiredView>(desiredView, true, out retValue))
            {
                return retValue;
            }

            return ElementDesiredView.Default;
        }

        /// <summary>
        /// Visibility takes precedence: an invisible parameter is Hidden even when it is writable.
        /// </summary>
        private static AccessRights GetAccessRights(bool isReadOnly, bool isVisible)
        {
            if (!isVisible)
            {
                return AccessRights.Hidden;
            }

            return isReadOnly ? AccessRights.ReadOnly : AccessRights.ReadWrite;
        }

        /// <summary>
        /// A desired view of "ip", in any case, overrides the value type completely. Unparsable
        /// value type text throws ArgumentException, and a parsed value with no case below throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static ElementType GetType(string valueType, string desiredView)
        {
            if (desiredView?.ToLower() == "ip")
            {
                return ElementType.IpAddress;
            }

            ConfigValueType configValueType;
            if (!System.Enum.TryParse(valueType, true, out configValueType))
            {
                throw new ArgumentException(valueType);
            }

            switch (configValueType)
            {
                case ConfigValueType.Int:
                    return ElementType.Int;
                case ConfigValueType.DecDot:
                    return ElementType.DecDot;
                case ConfigValueType.Float:
                    return ElementType.Float;
                case ConfigValueType.String:
                    return ElementType.String;
                case ConfigValueType.Frame:
                    return ElementType.Frame;
                case ConfigValueType.Clock:
                    return ElementType.Clock;
                case ConfigValueType.Time:
                    return ElementType.Time;
                case ConfigValueType.Bool:
                    return ElementType.Bool;
                case ConfigValueType.Enum:
                    return ElementType.Enum;
                default:
                    throw new ArgumentOutOfRangeException(valueType);
            }
        }

        /// <summary>
        /// The raw configuration default must already have the runtime type each case expects, or
        /// the casts and conversions throw.
        /// </summary>
        private static object ConvertDefaultValue(object configurationValue, ElementType type)
        {
            switch (type)
            {
                case ElementType.Float:
                    // Float defaults become decimal, Bool defaults become UInt64 (true gives 1),
                    // and Int defaults become Int64.
                    return Convert.ToDecimal(configurationValue);

                case ElementType.DecDot:
                    // The configuration FixPoint's Value is cast to long and keeps its point
                    // position.
                    var fixPoint = (Jalmenex.CommonConfiguration.DataTypes.FixPoint)configurationValue;
                    return new FixPoint((long)fixPoint.Value, fixPoint.PointPosition);

                case ElementType.Bool:
                    return Convert.ToUInt64(configurationValue);

                case ElementType.Int:
                    return Convert.ToInt64(configurationValue);

                case ElementType.Enum:
                    {
                        // The list handed over is ordered by Value, but the initial selection is
                        // the first item in configuration order; an empty Values collection makes
                        // First throw.
                        var values = ((Enumeration)configurationValue).Values.Select(en => new Enum(en.Name, en.Id)).ToList();
                        return new Configurer.CommonObjects.ValueTypes.EnumValue(values.OrderBy(en => en.Value).ToList(), values.First());
                    }

                case ElementType.IpAddress:
                    // The default must be a boxed uint. BitConverter uses machine byte order, so
                    // on little-endian hardware 0x0100007F gives bytes 7F 00 00 01, which is
                    // 127.0.0.1.
                    return new IPAddress(BitConverter.GetBytes((uint)configurationValue));

                // These types keep the configuration value unchanged.
                case ElementType.Clock:
                case ElementType.Frame:
                case ElementType.Time:
                case ElementType.Binary:
                    return configurationValue;
                case ElementType.String:
                    // Null, empty or whitespace-only defaults are normalised to string.Empty; a
                    // non-string value makes the cast throw.
                    if (!string.IsNullOrWhiteSpace((string) configurationValue))
                    {
                        return configurationValue;
                    }
                    return string.Empty;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }


        /// <summary>
        /// Returns null when neither a read nor a write command is set. The converter is sized at
        /// twice Length, matching GetDataLength. Byte-order flags go only to the register-based
        /// communications.
        /// </summary>
        private static IParametersCommunication CreateCommunication(ModbusCommunication communication, string paramName, ElementType type)
        {
            if (communication.ModbusReadCommand == null && communication.ModbusWriteCommand == null)
            {
                return null;
            }

            var converter = ModbusConverterFactory.GetConverter(type, communication.Length * 2);

            // With only a read command the communication is read-only; a read command outside
            // these four returns null.
            if (communication.ModbusWriteCommand == null && communication.ModbusReadCommand != null)
            {
                switch (communication.ModbusReadCommand.Value)
                {
                    case ModbusReadCommand.ReadCoils:
                        return new ModbusCoilsCommunication(paramName, communication.Id, communication.Registry, communication.Length, communication.GetIdentityHashCode(), converter, isWriteMultiple: false, readOnly: true);
                    case ModbusReadCommand.ReadDiscreteInputs:
                        return new ModbusDiscreteInputsCommunication(paramName, communication.Id, communication.Registry, communication.Length, communication.GetIdentityHashCode(), converter, readOnly: true);
                    case ModbusReadCommand.ReadHoldingRegisters:
                        return new ModbusHoldingRegistryCommunication(paramName, communication.Id, communication.Registry, communication.Length, communication.GetIdentityHashCode(), converter, isWriteMultiple: false, isLittleEndian: communication.IsLittleEndian, isLittleEndianWords: communication.IsLittleEndianWords);
                    case ModbusReadCommand.ReadInputRegisters:
                        return new ModbusInputRegistersCommunication(paramName, communication.Id, communication.Registry, communication.Length, communication.GetIdentityHashCode(), converter, isLittleEndian: communication.IsLittleEndian, isLittleEndianWords: communication.IsLittleEndianWords);
                }

                return null;
            }

            // Once a write command exists, it alone picks the class and whether multiple writes
            // are used; any read command is then ignored, and an unlisted write command ends in
            // null.
            if (communication.ModbusWriteCommand != null)
            {
                switch (communication.ModbusWriteCommand.Value)
                {
                    case ModbusWriteCommand.WriteSingleCoil:
                        return new ModbusCoilsCommunication(paramName, communication.Id, communication.Registry, communication.Length, communication.GetIdentityHashCode(), converter, isWriteMultiple: false, readOnly: false);
                    case ModbusWriteCommand.WriteSingleHoldingRegister:
                        return new ModbusHoldingRegistryCommunication(paramName, communication.Id, communication.Registry, communication.Length, communication.GetIdentityHashCode(), converter, isWriteMultiple: false, isLittleEndian: communication.IsLittleEndian, isLittleEndianWords: communication.IsLittleEndianWords);
                    case ModbusWriteCommand.WriteMultipleCoils:
                        return new ModbusCoilsCommunication(paramName, communication.Id, communication.Registry, communication.Length, communication.GetIdentityHashCode(), converter, isWriteMultiple: true, readOnly: false);
                    case ModbusWriteCommand.WriteMultipleHoldingRegisters:
                        return new ModbusHoldingRegistryCommunication(paramName, communication.Id, communication.Registry, communication.Length, communication.GetIdentityHashCode(), converter, isWriteMultiple: true, isLittleEndian: communication.IsLittleEndian, isLittleEndianWords: communication.IsLittleEndianWords);
                }

            }
            return null;
        }

        /// <summary>
        /// Picks the Jalmenex converter from the element type and the parameter's data type, then
        /// wraps the parameter's communication, which is cast to JalmenexCommunication, with it.
        /// </summary>
        private static IParametersCommunication CreateCommunication(Jalmenex.CommonConfiguration.TreeNodes.Parameter parameter, ElementType type)
        {
            var converter = JalmenexConverterFactory.GetConverter(type, parameter);
            return new JalmenexParameterCommunication((JalmenexCommunication)parameter.Communication, converter);
        }

        #endregion
    }
}
