using System.Runtime.Serialization;
using Configurer.CommonObjects.Interfaces;

namespace CommonFileConfigurationCommunication.Options
{
    /// <summary>
    /// Parameter is shown in the device information.
    /// </summary>
    [DataContract]
    public class DeviceInfoOption : IOption
    {
        public string Name => nameof(DeviceInfoOption);
    }
}
