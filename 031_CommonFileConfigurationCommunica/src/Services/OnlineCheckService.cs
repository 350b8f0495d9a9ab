using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;

namespace CommonFileConfigurationCommunication.Services
{
    /// <summary>
    /// Parameters whose device values must equal their configured values for the device to count
    /// as online.
    /// </summary>
    [DataContract(IsReference = true)]
    public class OnlineCheckService : IDeviceService
    {
        [DataMember] private readonly List<Parameter> _onlineCheckParameters;

        public OnlineCheckService(IEnumerable<Parameter> onlineCheckParameters)
        {
            _onlineCheckParameters = onlineCheckParameters.ToList();
        }

        public string Name => nameof(OnlineCheckService);

        public IEnumerable<Parameter> OnlineCheckParameters => _onlineCheckParameters;
    }
}
