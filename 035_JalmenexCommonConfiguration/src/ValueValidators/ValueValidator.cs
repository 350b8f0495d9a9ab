using System;
using System.Xml.Serialization;
using Jalmenex.CommonConfiguration.DataTypes;

namespace Jalmenex.CommonConfiguration.ValueValidators {
    /// <summary>
    /// Базовый класс валидатора значения параметра
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(RangeValidator<int>))]
    [XmlInclude(typeof(RangeValidator<uint>))]
    [XmlInclude(typeof(RangeValidator<decimal>))]
    [XmlInclude(typeof(RangeValidator<DateTime>))]
    [XmlInclude(typeof(RangeValidator<TimeSpan>))]
    [XmlInclude(typeof(RangeValidator<FixPoint>))]
    [XmlInclude(typeof(LinkedValueValidator<EnumValue>))]
    [XmlInclude(typeof(StringLengthValidator))]
    public abstract class ValueValidator {
        /// <summary>
        /// Копия валидатора (для создания параметра по образцу)
        /// </summary>
        /// <returns>Новый валидатор с теми же настройками</returns>
        public abstract ValueValidator Copy();
    }
}
