using System.Xml.Serialization;

namespace Jalmenex.CommonConfiguration.Communications.JalmenexDataType {
    /// <summary>
    /// Положение фиксированной запятой, введенный параметр принимает значение от 0 до 3.
    /// </summary>    
    [XmlType(TypeName = "DEC_dot")]
    public class DecDot : JalmenexBcdable {
        /// <summary>
        /// Parameterless constructor for XML loading. Size and IsBcd then come from the document.
        /// </summary>
        private DecDot() {
        }

        /// <inheritdoc />
        public DecDot(bool isBcd = false) {
            // The size is always 1 for this type and cannot be set by the caller.
            Size = 1;
            IsBcd = isBcd;
        }

        /// <inheritdoc />
        public override object Clone() {
            return new DecDot(IsBcd);
        }
        /// <inheritdoc />
        public override string ToString() {
            return "DEC_dot";
        }
    }
}
