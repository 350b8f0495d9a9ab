using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Jalmenex.CommonConfiguration.Communications {
    /// <summary>
    /// Базовый класс для параметров связи
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(ModbusCommunication))]
    [XmlInclude(typeof(JalmenexCommunication))]
    public abstract class NodeCommunication : ICloneable {
        #region Abstract functions

        /// <summary>
        /// Клонирование объекта
        /// </summary>
        /// <returns>Новый объект с совпадающими полями и свойствами</returns>
        public abstract object Clone();

        /// <summary>
        /// Получение HashCode объекта
        /// </summary>
        /// <returns>Объект</returns>
        public abstract int GetIdentityHashCode();
        #endregion

        #region Publics
        /// <summary>
        /// Глобального Id параметра
        /// </summary>
        [XmlAttribute]
        [ReadOnly(true)]
        public Guid Id { get; set; } = Guid.NewGuid();
        #endregion
    }
}
