using System;
using System.Xml.Serialization;
using Jalmenex.CommonConfiguration.ConfigurationSettings;
using Jalmenex.CommonConfiguration.TreeNodes;

namespace Jalmenex.CommonConfiguration.Services {
    /// <summary>
    /// Базовый сервис для выполнения фоновых операций с узлами дерева
    /// </summary>
    [XmlInclude(typeof(FirmwareLocalUpdateService))]
    [XmlInclude(typeof(FirmwarePr200Service))]
    [Serializable]
    public class BaseService {
        /// <summary>
        /// The name is stored as an XML attribute. Derived service types need XmlInclude on this
        /// class.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }
    }
}
