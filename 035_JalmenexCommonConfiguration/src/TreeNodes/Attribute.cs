using System;
using Jalmenex.CommonConfiguration.Properties;

namespace Jalmenex.CommonConfiguration.TreeNodes {
    /// <summary>
    /// Представляет атрибут каталога(Для настройки связи)
    /// </summary>
    [Serializable]
    public class Attribute : Node {
        /// <summary>
        /// Защищенный ctor для сериализации
        /// </summary>
        private Attribute() { }

        /// <summary>
        /// Базовый ctor
        /// </summary>
        /// <param name="id">Идентификатор в дереве узлов</param>
        /// <param name="paranetId">Идентификатор родителя в дереве</param>
        /// <param name="uniqueId">Глобальный уникальный идентификатор</param>
        public Attribute(int id, int paranetId, Guid uniqueId) :
            base(id, paranetId, uniqueId)
        {
            // New attributes start with the localized resource text as their name, so the stored
            // name follows the UI language in use when the node is created.
            Name = Resources.Attribute;
        }

        /// <summary>
        /// Создание параметра по образцу
        /// </summary>
        /// <param name="id">Идентификатор в дереве узлов</param>
        /// <param name="paranetId">Идентификатор родителя в дереве</param>
        /// <returns>Состыкованная параматеру копия шаблона</returns>
        public override Node CreateFromTemplate(int id, int paranetId) {
            // Copies nothing from the template. The copy gets a fresh Guid and the default
            // localized name, and its Options list starts empty.
            return new Attribute(id, paranetId, Guid.NewGuid());
        }
    }
}
