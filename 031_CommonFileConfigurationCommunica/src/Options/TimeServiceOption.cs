using System.Runtime.Serialization;
using Configurer.CommonObjects.Interfaces;

namespace CommonFileConfigurationCommunication.Options
{
    /// <summary>
    /// Parameter holds the device clock for the time service.
    /// </summary>
    [DataContract]
    public class TimeServiceOption : IOption
    {
        public string Name => nameof(TimeServiceOption);
    }
}
