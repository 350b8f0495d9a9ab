using System.Runtime.Serialization;
using Configurer.CommonObjects.Interfaces;

namespace CommonFileConfigurationCommunication.Options
{
    /// <summary>
    /// Parameter takes part in the device presence check.
    /// </summary>
    [DataContract]
    public class OnlineCheckOption : IOption
    {
        public string Name => nameof(OnlineCheckOption);
    }
}
