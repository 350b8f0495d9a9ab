using System;
using System.Xml.Serialization;

namespace Jalmenex.CommonConfiguration.ValueValidators {
    /// <summary>
    /// Валидатор длины строки
    /// </summary>
    [Serializable]
    public class StringLengthValidator : ValueValidator {
        /// <summary>
        /// Максимальная длина строки
        /// </summary>
        [XmlAttribute]
        public int MaxLength { get; set; }

        /// <inheritdoc />
        public override ValueValidator Copy() {
            return new StringLengthValidator {MaxLength = MaxLength};
        }
    }
}
