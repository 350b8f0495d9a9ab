using System;
using System.Collections.Generic;
using System.Data;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;

namespace Configurer.CommonObjects.Services
{
    /// <summary>
    /// Device service giving protocol information as pairs of strings and building a DataTable from
    /// given parameters. DeviceOfflineCommunication finds it by type name.
    /// </summary>
    public interface IProtocolInfoService : IDeviceService
    {
        IReadOnlyList<Tuple<string, string>> ProtocolInformation { get; }
        DataTable CreateCommunicationTable(IEnumerable<Parameter> parameters);
    }
}
