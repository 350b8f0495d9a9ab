using System.Xml.Serialization;

namespace Jalmenex.CommonConfiguration.Communications.JalmenexDataType {
    /// <summary>
    /// Базовый класс для числовых типов JalmenexProtocol
    /// </summary>
    public abstract class JalmenexBcdable : JalmenexBase{
        /// <summary>
        /// Если true, то тип числовой и использует BCD кодирование иначе - нечисловой
        /// </summary>
        [XmlAttribute]
        public bool IsBcd { get; set; }
    }
}
