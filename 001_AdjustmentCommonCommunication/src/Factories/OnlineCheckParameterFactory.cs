/*
 * Supplies the fixed Modbus parameters consulted by the online check: three string values labelled
 * with the localized device name, version and factory ID names. Each is read from holding
 * registers with Guid.Empty as its id and an empty default. Each spans 16 registers, and its
 * string converter gets 32 bytes, two per register, plus the shared error text map. Name starts at
 * 61440 and version at 61456, which is 61440 + 16, so those two blocks sit back to back; factory
 * ID starts apart, at 61572.
 */
namespace Adjustment.CommonCommunication.Factories
{
    using Adjustment.CommonCommunication.DeviceStructs;
    using Adjustment.ModbusConfigurations;
    using Adjustment.ModbusConfigurations.Communications;
    using CalibrationUtilityTool.CommonObject.Communication;
    using CalibrationUtilityTool.CommonObject.ConfigurationClasses;
    using System;
    using System.Collections.Generic;
    using CalibrationUtilityTool.Localization.Properties;

    internal static class OnlineCheckParameterFactory
    {
        /// <summary>
        /// Builds fresh Parameter and converter objects on every call, so each caller gets its own
        /// instances.
        /// </summary>
        internal static IEnumerable<Parameter> GetModbusParameter()
        {
            return new[]{
                new Parameter(
                    Resources.ConfigurationProtocol_DeviceNameParameterName,
                    ElementType.String,
                    new ModbusHoldingRegistryCommunication(
                        Resources.ConfigurationProtocol_DeviceNameParameterName,
                        Guid.Empty, 61440, 16,
                        ModbusConverterFactory.GetConverter(
                            ElementType.String,
                            32, DesiredViewType.Default, ErrorCodeStringCollection.Strings)),
                    string.Empty),
                 new Parameter(
                    Resources.ConfigurationProtocol_DeviceVersionParameterName,
                    ElementType.String,
                    new ModbusHoldingRegistryCommunication(
                        Resources.ConfigurationProtocol_DeviceVersionParameterName,
                        Guid.Empty, 61456, 16,
                        ModbusConverterFactory.GetConverter(
                            ElementType.String,
                            32, DesiredViewType.Default, ErrorCodeStringCollection.Strings)),
                    string.Empty),
                  new Parameter(
                    Resources.ConfigurationProtocol_DeviceFactoryIdParameterName,
                    ElementType.String,
                    new ModbusHoldingRegistryCommunication(
                        Resources.ConfigurationProtocol_DeviceFactoryIdParameterName,
                        Guid.Empty, 61572, 16,
                        ModbusConverterFactory.GetConverter(
                            ElementType.String,
                            32, DesiredViewType.Default, ErrorCodeStringCollection.Strings)),
                    string.Empty)
            };
        }
    }
}
