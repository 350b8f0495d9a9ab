/*
 * Describes the Modbus mapping offered to users. The constructor stores the given key and value
 * pairs and appends fixed entries for byte order (big endian) and word order (little endian).
 * ProtocolInformation hands out a new copy of that list on each call. CreateCommunicationTable
 * builds a read-only DataTable with one row for each parameter that has a ParameterCommunication
 * with a Modbus register. Each row lists the address, register count, Modbus function codes and
 * data type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Services;
using FenleLix.Localization.Properties;
using CommonMxCommunication.Communications;

namespace CommonMxCommunication.Services
{
    [DataContract(IsReference = true)]
    public class ProtocolInfoService : IProtocolInfoService, IDeviceService
    {
        [DataMember] List<Tuple<string, string>> _baseProtocolInfo;
        public string Name => typeof(ProtocolInfoService).Name;

        #region Implementation of IProtocolInfoService
        /// <summary>
        /// A fresh copy is made on every call, so callers cannot change the stored list.
        /// </summary>
        public IReadOnlyList<Tuple<string, string>> ProtocolInformation
            => new List<Tuple<string, string>>(_baseProtocolInfo);

        public DataTable CreateCommunicationTable(IEnumerable<Parameter> parameters)
        {
            var table = new DataTable();

            InitColumns(table);

            // Parameters without a register are skipped, so the table can have fewer rows than
            // inputs, or none at all.
            foreach (var parameter in parameters)
            {
                var dataRow = ParameterInfoCreation(table, parameter);
                if (dataRow != null)
                {
                    table.Rows.Add(dataRow);
                }
            }


            return table;
        }

        internal ProtocolInfoService(IReadOnlyList<Tuple<string, string>> infoes)
        {
            _baseProtocolInfo = new List<Tuple<string, string>>();
            _baseProtocolInfo.AddRange(infoes);

            _baseProtocolInfo.Add(new Tuple<string, string>(Resources.ProtocolByteOrderTitle,
                Resources.ProtocolBigEndianByteOrder));
            _baseProtocolInfo.Add(new Tuple<string, string>(Resources.ProtocolWordOrderTitle,
                Resources.ProtocolLittleEndianWordOrder));
        }

        void InitColumns(DataTable table)
        {
            // Column names come from resource strings, and ParameterInfoCreation indexes rows by
            // the same resources, so both must resolve to the same text.
            table.Columns.AddRange(new[]
            {
                new DataColumn(Resources.Parameter),
                new DataColumn(Resources.Group),
                new DataColumn(Resources.Address, typeof (ushort)),
                new DataColumn(Resources.AddressHex),
                new DataColumn(Resources.RegistryCount, typeof (ushort)),
                new DataColumn(Resources.ReadFunction),
                new DataColumn(Resources.WriteFunction),
                new DataColumn(Resources.DataType)
            });

            foreach (DataColumn tableColumn in table.Columns)
            {
                // Columns are marked read-only only after all of them are added. Each row is
                // filled while still detached, before Rows.Add.
                tableColumn.ReadOnly = true;
            }
        }

        DataRow ParameterInfoCreation(DataTable table, Parameter parameter)
        {
            var communication = parameter.CommunicationParameters as ParameterCommunication;
            if (communication == null || !communication.ModbusRegistry.HasValue) return null;

            DataRow row = table.NewRow();

            row[Resources.Parameter] = parameter.Name;
            row[Resources.Address] = communication.ModbusRegistry;
            // For example, register 300 is shown as "0x12C".
            row[Resources.AddressHex] = $"0x{communication.ModbusRegistry:X}";
            row[Resources.RegistryCount] = communication.WordsLength;
            // Function code 3 reads holding registers and 16 writes multiple registers. A
            // parameter without the matching access right shows "-".
            row[Resources.ReadFunction] = (parameter.AccessRights == AccessRights.Read ||
                                           parameter.AccessRights == AccessRights.ReadWrite)
                ? "3"
                : "-";
            row[Resources.WriteFunction] = (parameter.AccessRights == AccessRights.Write ||
                                            parameter.AccessRights == AccessRights.ReadWrite)
                ? "16"
                : "-";
            row[Resources.DataType] = communication.DataType;
            // A parameter without a parent gets a null group.
            row[Resources.Group] = parameter.Parent?.Name;


            return row;
        }
        #endregion
    }
}
