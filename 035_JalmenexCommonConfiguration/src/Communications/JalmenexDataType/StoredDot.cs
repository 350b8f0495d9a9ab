using System.Xml.Serialization;

namespace Jalmenex.CommonConfiguration.Communications.JalmenexDataType {
    /// <summary>
    /// Положение фиксированной запятой, введенный параметр принимает значение от 0 до 3 или 0xFF, что соответствует положению, заложенному в тип [DEC_DOT_SGND] 
    /// </summary>
    [XmlType(TypeName = "STORED_DOT")]
    public class StoredDot : JalmenexBcdable {
        /// <summary>
        /// Parameterless constructor for XML loading. Size and IsBcd then come from the document.
        /// </summary>
        private StoredDot() {
        }
        /// <inheritdoc />
        public StoredDot(bool isBcd = false) {
            // The size is always 1 for this type, whatever the caller needs.
            Size = 1;
            IsBcd = isBcd;
        }

        /// <inheritdoc />
        public override object Clone() {
            return new StoredDot(IsBcd);
        }
        /// <inheritdoc />
        public override string ToString() {
            return "STORED_DOT";
        }
    }
}
