/*
 * Describes a Modbus device for the protocol view: a one-row list naming the protocol, and a
 * DataTable register map with one row per parameter that has a Modbus address. Each row gives the
 * name, group, decimal and hex address, register count, read and write function names and data
 * type. Cells are addressed by the localized resource strings used as column names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Services;
using FenleLix.Localization.Properties;
using Jalmenex.Common.ModbusConfigurations.Communications;

namespace CommonFileConfigurationCommunication.Services.ModbusRtu
{
    /// <summary>
    /// Protocol name and the register map of the Modbus parameters.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ModbusProtocolInfo : IProtocolInfoService, IDeviceService
    {
        [DataMember] private readonly string _protocolName;

        public ModbusProtocolInfo(string protocolName)
        {
            _protocolName = protocolName;
        }

        public string Name => nameof(ModbusProtocolInfo);

        public IReadOnlyList<Tuple<string, string>> ProtocolInformation =>
            new List<Tuple<string, string>> {new Tuple<string, string>(Resources.Protocol, _protocolName)};

        /// <summary>
        /// Parameters without a Modbus register are left out.
        /// </summary>
        public DataTable CreateCommunicationTable(IEnumerable<Parameter> parameters)
        {
            var table = new DataTable();
            // Address and register count are typed ushort; the columns with no type given hold
            // strings.
            table.Columns.AddRange(new[]
            {
                new DataColumn(Resources.Parameter),
                new DataColumn(Resources.Group),
                new DataColumn(Resources.Address, typeof(ushort)),
                new DataColumn(Resources.AddressHex),
                new DataColumn(Resources.RegistryCount, typeof(ushort)),
                new DataColumn(Resources.ReadFunction),
                new DataColumn(Resources.WriteFunction),
                new DataColumn(Resources.DataType)
            });
            foreach (var parameter in parameters)
            {
                var communication = parameter.CommunicationParameters as ModbusParameterCommunication;
                // Both a non-Modbus parameter, for which the as-cast gives null, and a Modbus one
                // without an address are skipped.
                if (communication?.ModbusAddress == null) continue;
                var row = table.NewRow();
                row[Resources.Parameter] = parameter.Name;
                row[Resources.Group] = parameter.Parent?.Name;
                row[Resources.Address] = communication.ModbusAddress.Value;
                // Uppercase hex without padding: address 4096 gives "0x1000", and 255 gives
                // "0xFF".
                row[Resources.AddressHex] = $"0x{communication.ModbusAddress.Value:X}";
                row[Resources.RegistryCount] = communication.DataLength;
                row[Resources.ReadFunction] = communication.ReadFunctionName;
                // A write function is shown only for read-write parameters that name one; a
                // read-only parameter with a write function set still gets "-".
                row[Resources.WriteFunction] = parameter.AccessRights != AccessRights.ReadWrite || string.IsNullOrEmpty(communication.WriteFunctionName) ? "-" : communication.WriteFunctionName;
                row[Resources.DataType] = communication.DataType;
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
