using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;

namespace CommonFileConfigurationCommunication.Services
{
    /// <summary>
    /// Parameters whose device values are compared with their configured values; a mismatch marks
    /// the device as a conflict and their values make up its identity hash.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ConflictCheckService : IDeviceService
    {
        [DataMember] private readonly List<Parameter> _conflictCheckParameters;

        public ConflictCheckService(IEnumerable<Parameter> conflictCheckParameters)
        {
            _conflictCheckParameters = conflictCheckParameters.ToList();
        }

        public string Name => nameof(ConflictCheckService);

        public IEnumerable<Parameter> ConflictCheckParameters => _conflictCheckParameters;
    }
}
