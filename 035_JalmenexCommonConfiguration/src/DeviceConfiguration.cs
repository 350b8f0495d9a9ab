using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Jalmenex.CommonConfiguration.Services;
using Jalmenex.CommonConfiguration.TreeNodes;

namespace Jalmenex.CommonConfiguration {
    /// <summary>
    /// Конфигурация устройства, хранимая в файле: описание устройства, дерево узлов и сервисы
    /// </summary>
    [Serializable]
    [XmlRoot(nameof(DeviceConfiguration))]
    public class DeviceConfiguration {
        /// <summary>
        /// Глобальный идентификатор конфигурации
        /// </summary>
        [XmlAttribute]
        public Guid UniqueId { get; set; }

        /// <summary>
        /// Краткое имя устройства
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Полное имя устройства
        /// </summary>
        [XmlAttribute]
        public string FullName { get; set; }

        /// <summary>
        /// Версия конфигурации
        /// </summary>
        [XmlAttribute]
        public string Version { get; set; }

        /// <summary>
        /// Дата создания конфигурации
        /// </summary>
        [XmlAttribute]
        public string Date { get; set; }

        /// <summary>
        /// Протокол связи с устройством ("Modbus" или "Jalmenex")
        /// </summary>
        [XmlAttribute]
        public string Protocol { get; set; }

        /// <summary>
        /// Узлы дерева конфигурирования (каталоги и параметры) списком, связанные через TreeId/TreeParentId
        /// </summary>
        [XmlArray(ElementName = "Nodes")]
        public List<Node> Nodes { get; set; } = new List<Node>();

        /// <summary>
        /// Сервисы устройства
        /// </summary>
        [XmlArray(ElementName = "Services")]
        public List<BaseService> Services { get; set; } = new List<BaseService>();
    }
}
