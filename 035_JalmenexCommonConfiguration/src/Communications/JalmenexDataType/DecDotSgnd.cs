using System.Xml.Serialization;

namespace Jalmenex.CommonConfiguration.Communications.JalmenexDataType {
    /// <summary>
    /// Положение фиксированной запятой, введенный параметр принимает значение от 0 до 3 либо в кодировке 4 младших бит двухбайтного знакового целого ( 0x0FFF - отрицательное десятичное,...,  0x0009, 0x0008 - положительное десятичное,... ...,  0x0001, 0x000F - отрицательное сотое,...,  0x0007, 0x0006 - положительное сотое).
    /// </summary>
    [XmlType(TypeName = "DEC_dot_SGND")]
    public class DecDotSgnd : JalmenexBcdable {
        /// <summary>
        /// Parameterless constructor for XML loading. Size and IsBcd then come from the document.
        /// </summary>
        private DecDotSgnd() {
        }

        /// <inheritdoc />
        public DecDotSgnd(bool isBcd = false) {
            // The size is always 1 for this type.
            Size = 1;
            IsBcd = isBcd;
        }

        /// <inheritdoc />
        public override object Clone() {
            // Keeps the BCD flag. Size is fixed, so it needs no copying.
            return new DecDotSgnd(IsBcd);
        }
        /// <inheritdoc />
        public override string ToString() {
            return "DEC_dot_SGND";
        }
    }
}
