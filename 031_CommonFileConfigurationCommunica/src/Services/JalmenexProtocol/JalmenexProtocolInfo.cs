/*
 * Describes a Jalmenex device for the protocol view: a one-row list naming the protocol, and a
 * DataTable with one row per parameter that uses Jalmenex communication, giving its name, group,
 * hash, channel, index and data type. Cells are addressed by the same localized resource strings
 * that serve as column names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using CommonFileConfigurationCommunication.Communications;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Services;
using FenleLix.Localization.Properties;

namespace CommonFileConfigurationCommunication.Services.JalmenexProtocol
{
    /// <summary>
    /// Protocol name and the hash/channel/index map of the Jalmenex parameters.
    /// </summary>
    [DataContract(IsReference = true)]
    public class JalmenexProtocolInfo : IProtocolInfoService, IDeviceService
    {
        [DataMember] private readonly string _protocolName;

        public JalmenexProtocolInfo(string protocolName)
        {
            _protocolName = protocolName;
        }

        public string Name => nameof(JalmenexProtocolInfo);

        /// <summary>
        /// A new list is built on each read; its only pair is the Protocol caption and the name
        /// given to the constructor.
        /// </summary>
        public IReadOnlyList<Tuple<string, string>> ProtocolInformation =>
            new List<Tuple<string, string>> {new Tuple<string, string>(Resources.Protocol, _protocolName)};

        /// <summary>
        /// Parameters without Jalmenex communication are left out.
        /// </summary>
        public DataTable CreateCommunicationTable(IEnumerable<Parameter> parameters)
        {
            var table = new DataTable();
            // Address is typed int and takes the channel index; the other columns have no type
            // given, so they hold strings.
            table.Columns.AddRange(new[]
            {
                new DataColumn(Resources.Parameter),
                new DataColumn(Resources.Group),
                new DataColumn(Resources.ConfigurationProtocol_JalmenexHashNameModificator),
                new DataColumn(Resources.Address, typeof(int)),
                new DataColumn(Resources.ConfigurationProtocol_ParameterIndexModificator),
                new DataColumn(Resources.DataType)
            });
            foreach (var parameter in parameters)
            {
                var communication = parameter.CommunicationParameters as JalmenexParameterCommunication;
                // Skipping keeps parameters of other protocols out of the table without failing.
                if (communication == null) continue;
                var row = table.NewRow();
                row[Resources.Parameter] = parameter.Name;
                row[Resources.Group] = parameter.Parent?.Name;
                row[Resources.ConfigurationProtocol_JalmenexHashNameModificator] = communication.Hash;
                row[Resources.Address] = communication.ChannelIndex;
                // A missing index is shown as a dash: index 3 gives "3", and no index gives "-".
                row[Resources.ConfigurationProtocol_ParameterIndexModificator] = communication.Index?.ToString() ?? "-";
                row[Resources.DataType] = communication.Converter?.JalmenexType;
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
