using System.Runtime.Serialization;
using Configurer.CommonObjects.Interfaces;

namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// Класс настроек времени в редакторе конфигурации
    /// </summary>
    [DataContract]
    public class TimeSettingsOption :IOption
    {
        /// <summary>
        /// Defaults to the class name, which identifies the option type by name.
        /// </summary>
        [DataMember]
        public string Name { get; private set; } = typeof(TimeSettingsOption).Name;
    }
}
