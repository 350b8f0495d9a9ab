using System;
using System.Xml.Serialization;
using Jalmenex.CommonConfiguration.Extensions;
using Jalmenex.CommonConfiguration.NodeOptions;

namespace Jalmenex.CommonConfiguration.NodeOptions {
    /// <summary>
    /// Базовый класс для дополнительных опций узлов(Предоставления доступа сущности конфигурирования к запрашиаемым данным)
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(OnlineCheckOption))]
    [XmlInclude(typeof(ConflictCheckOption))]
    [XmlInclude(typeof(TimeServiceOption))]
    [XmlInclude(typeof(DeviceInfoOption))]
    [XmlInclude(typeof(ExternalIdOption))]
    public class NodeOption {
        /// <summary>
        /// Имя дополнительной опции
        /// </summary>
        [XmlAttribute]
        [LocalizedDisplayName("Name")]
        public string Name { get; set; }
    }
}
