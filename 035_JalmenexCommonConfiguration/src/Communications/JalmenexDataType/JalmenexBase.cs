using System;
using System.Xml.Serialization;

namespace Jalmenex.CommonConfiguration.Communications.JalmenexDataType {
    /// <summary>
    /// Базовый класс для типов параметров используемых JalmenexProtocol
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(Float))]
    [XmlInclude(typeof(Ascii))]
    [XmlInclude(typeof(StoredDot))]
    [XmlInclude(typeof(ClkFrmDateTime))]
    [XmlInclude(typeof(U))]
    [XmlInclude(typeof(Enum))]
    [XmlInclude(typeof(Bool))]
    [XmlInclude(typeof(DecDot))]
    [XmlInclude(typeof(DecDotSgnd))]
    [XmlInclude(typeof(I))]
    [XmlInclude(typeof(ClkFrmTime))]
    public abstract class JalmenexBase : ICloneable {
        #region Abstarct functions
        /// <summary>
        /// Клонирование объекта
        /// </summary>
        /// <returns>Новый объект с совпадающими полями и свойствами</returns>
        public abstract object Clone();
        #endregion

        #region Publics
        /// <summary>
        /// Объем для фактического размера поля при приеме ответа устройства
        /// </summary>
        [XmlAttribute]
        public int Size { get; set; }
        #endregion
    }
}
