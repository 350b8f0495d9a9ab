using System.Runtime.Serialization;
using Configurer.CommonObjects.Interfaces;

namespace CommonFileConfigurationCommunication.Options
{
    /// <summary>
    /// Parameter takes part in the device conflict check (the identity hash).
    /// </summary>
    [DataContract]
    public class ConflictCheckOption : IOption
    {
        public string Name => nameof(ConflictCheckOption);
    }
}
