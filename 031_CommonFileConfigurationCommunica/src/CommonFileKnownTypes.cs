/*
 * Collects in one static list the concrete types that can sit inside a serialized project of
 * file-configured devices: device communications, the Jalmenex parameter communication and
 * loaders, serial settings, Jalmenex and Modbus converters, Modbus register communications,
 * parameter options and device services. A data contract serializer given this list can write and
 * read members declared as interfaces or base types. A concrete type that reaches it that way but
 * is missing here makes serialization fail.
 */
using System;
using System.Collections.Generic;
using CommonFileConfigurationCommunication.Communications;
using CommonFileConfigurationCommunication.Communications.JalmenexConverters;
using CommonFileConfigurationCommunication.Communications.Loaders;
using CommonFileConfigurationCommunication.Options;
using CommonFileConfigurationCommunication.Services;
using CommonFileConfigurationCommunication.Services.Firmware;
using CommonFileConfigurationCommunication.Services.JalmenexProtocol;
using CommonFileConfigurationCommunication.Services.ModbusRtu;
using Jalmenex.Common.ModbusConfigurations.Communications;
using Jalmenex.Common.ModbusConfigurations.Converters;

namespace CommonFileConfigurationCommunication
{
    /// <summary>
    /// Types a project holding file-configured devices contains, for its data contract
    /// serializer.
    /// </summary>
    public static class CommonFileKnownTypes
    {
        /// <summary>
        /// The list is built once, when the class is first used, and every caller gets the same
        /// instance, so a type added through it is seen by all later readers. The order of the
        /// entries does not matter to the serializer.
        /// </summary>
        public static List<Type> KnownTypes { get; } = new List<Type>
        {
            typeof(DeviceJalmenexCommunication), typeof(DeviceModbusSerialCommunication),
            typeof(JalmenexParameterCommunication), typeof(JalmenexMasterLoader), typeof(Pr200Loader),
            typeof(SerialPortDeviceCommunicationSettings), typeof(JalmenexSerialPortDeviceCommunicationSettings),
            typeof(BoolConverter), typeof(ClkFrmConverter), typeof(DecDotiConverter), typeof(DSTConverter),
            typeof(EnumConverter), typeof(FloatConverter), typeof(IntConverter), typeof(ParpointConverter),
            typeof(SDecDotiConverter), typeof(StoredDotConverter), typeof(StringConverter), typeof(TimeConverter),
            typeof(UbConverter),
            typeof(ModbusCoilsCommunication), typeof(ModbusDiscreteInputsCommunication),
            typeof(ModbusHoldingRegistryCommunication), typeof(ModbusInputRegistersCommunication),
            typeof(UnsignedModbusConverter), typeof(SignedModbusConverter), typeof(FixPointModbusConverter),
            typeof(FloatModbusConverter), typeof(EnumModbusConverter), typeof(StringModbusConverter),
            typeof(IpAddressModbusConverter),
            typeof(OnlineCheckOption), typeof(ConflictCheckOption), typeof(TimeServiceOption), typeof(DeviceInfoOption),
            typeof(OnlineCheckService), typeof(ConflictCheckService), typeof(ReadWriteService),
            typeof(ModbusProtocolInfo), typeof(JalmenexProtocolInfo), typeof(JalmenexTimeService),
            typeof(JalmenexInfoService), typeof(FirmwareLocalUpdateService)
        };
    }
}
