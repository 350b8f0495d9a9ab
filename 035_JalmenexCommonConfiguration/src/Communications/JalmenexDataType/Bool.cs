using System.Xml.Serialization;

namespace Jalmenex.CommonConfiguration.Communications.JalmenexDataType {
    /// <summary>
    /// Тип используется для работы с полем ввода\дискретными каналами
    /// </summary>
    [XmlType(TypeName = "Bool")]
    public class Bool : U {
        /// <summary>
        /// Значение на выходе, когда состояние "Lo"
        /// </summary>
        [XmlAttribute]
        public ushort FalseValue { get; set; }

        /// <summary>
        /// Значение на выходе, когда состояние "Hi"
        /// </summary>
        [XmlAttribute]
        public ushort TrueValue { get; set; }

        /// <summary>
        /// Защищенный ctor для сериализации
        /// </summary>
        private Bool() : base(2) {
        }

        /// <inheritdoc />
        public Bool(ushort falseVal, ushort trueVal, int size = 2, bool isBcd = false) : base(size, isBcd) {
            // The false and true values are stored without checking that they differ.
            FalseValue = falseVal;
            TrueValue = trueVal;
        }

        /// <inheritdoc />
        public override object Clone() {
            // Passes size and the BCD flag so that a non-default Size survives cloning.
            return new Bool(FalseValue, TrueValue, size: Size, isBcd: IsBcd);
        }
        /// <inheritdoc />
        public override string ToString() {
            // Matches the XmlType name. JalmenexCommunication hashes this text, so renaming it
            // changes identity hashes.
            return "Bool";
        }
    }
}
