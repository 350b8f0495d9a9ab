using System.Xml.Serialization;

namespace Jalmenex.CommonConfiguration.Communications.JalmenexDataType {
    /// <summary>
    /// Тип для записи\чтения в регистры, символы в соответсвии с кодировкой ascii
    /// </summary>
    [XmlType(TypeName = "ASCII")]
    public class Ascii : JalmenexBase {
        /// <summary>
        /// Parameterless constructor for XML loading, where Size comes from the document.
        /// </summary>
        private Ascii() {
        }

        /// <inheritdoc />
        public Ascii(int size) {
            // The size is required and is not range-checked.
            Size = size;
        }
        
        /// <inheritdoc />
        public override object Clone() {
            return new Ascii(Size);
        }
        /// <inheritdoc />
        public override string ToString() {
            return "ASCII";
        }
    }
}
