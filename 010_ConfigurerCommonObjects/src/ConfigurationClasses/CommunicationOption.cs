using System.Runtime.Serialization;
using Configurer.CommonObjects.Interfaces;

namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// Класс опции коммуникации в редакторе конфигурации
    /// </summary>
    [DataContract]
    public class CommunicationOption : IOption
    {
        /// <summary>
        /// Defaults to the class name, which identifies the option type by name.
        /// </summary>
        [DataMember]
        public string Name { get; private set; } = typeof(CommunicationOption).Name;
    }
}
