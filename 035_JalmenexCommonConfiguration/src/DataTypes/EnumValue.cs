using System;
using System.Xml.Serialization;
using Jalmenex.CommonConfiguration.Extensions;

namespace Jalmenex.CommonConfiguration.DataTypes
{
    /// <summary>
    /// Представляет вариант энумератора
    /// </summary>
    [Serializable]
    public class EnumValue {

        /// <summary>
        /// Значение(ID)
        /// </summary>
        [XmlAttribute]
        [LocalizedDisplayName("Value")]
        public int Id { get; set; }

        /// <summary>
        /// Наименование(DisplayName)
        /// </summary>
        [XmlAttribute]
        [LocalizedDisplayName("Name")]
        public string Name { get; set; }
    }
}
