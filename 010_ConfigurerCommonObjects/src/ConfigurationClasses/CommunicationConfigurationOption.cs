using System.Runtime.Serialization;
using Configurer.CommonObjects.Interfaces;

namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// Класс общих настроек коммуникации в редакторе конфигурации
    /// </summary>
    [DataContract]
    public class CommunicationConfigurationOption : IOption
    {
        /// <summary>
        /// The name defaults to the class name, and lookup can match options by it.
        /// </summary>
        [DataMember]
        public string Name { get; private set; } = typeof(CommunicationConfigurationOption).Name;
    }
}
