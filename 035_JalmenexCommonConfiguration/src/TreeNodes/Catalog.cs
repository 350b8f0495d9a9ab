using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Jalmenex.CommonConfiguration.Extensions;
using Jalmenex.CommonConfiguration.NodeOptions;
using Jalmenex.CommonConfiguration.Properties;

namespace Jalmenex.CommonConfiguration.TreeNodes {
    /// <summary>
    /// Представляет каталог с параметрами
    /// </summary>
    [Serializable]
    public class Catalog : Node {
        /// <summary>
        /// Видимость каталога
        /// </summary>
        [XmlAttribute]
        [LocalizedDisplayName("IsVisible")]
        [LocalizedCategory("Configurer")]
        public bool IsVisble { get; set; } = true;

        /// <summary>
        /// Защищенный ctor для сериализации
        /// </summary>
        private Catalog() { }

        /// <summary>
        /// Базовый ctor
        /// </summary>
        /// <param name="id">Идентификатор в дереве узлов</param>
        /// <param name="paranetId">Идентификатор родителя в дереве</param>
        /// <param name="uniqueId">Глобальный уникальный идентификатор</param>
        public Catalog(int id, int paranetId, Guid uniqueId):
            base(id, paranetId, uniqueId)
        {
            // New catalogs start with the localized resource text as their name. IsVisble keeps
            // its initializer value of true.
            Name = Resources.Catalog;
        }
        /// <summary>
        /// Создание параметра по образцу
        /// </summary>
        /// <param name="id">Идентификатор в дереве узлов</param>
        /// <param name="paranetId">Идентификатор родителя в дереве</param>
        /// <returns>Состыкованная каталогу каталога копия шаблона</returns>
        public override Node CreateFromTemplate(int id, int paranetId) {
            // Options gets a new list that holds the same NodeOption instances, so editing an
            // option object affects both catalogs. ConfigurationSettings is shared by reference. A
            // fresh Guid keeps UniqueId distinct.
            return new Catalog(id, paranetId, Guid.NewGuid()) {Name = Name, IsVisble = IsVisble, ConfigurationSettings = ConfigurationSettings, Options = new List<NodeOption>(Options)};
        }
    }
}
