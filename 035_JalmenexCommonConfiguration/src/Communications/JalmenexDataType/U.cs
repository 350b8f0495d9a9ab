using System.Xml.Serialization;

namespace Jalmenex.CommonConfiguration.Communications.JalmenexDataType {
    /// <summary>
    /// Числовой тип данных без знака. 
    /// </summary>
    [XmlType(TypeName = "U")]
    public class U : JalmenexBcdable {
        /// <summary>
        /// Защищенный ctor для сериализации
        /// </summary>
        private U() {
        }

        /// <inheritdoc />
        public U(int size = 2, bool isBcd = false) {
            // The default size is 2. No range check is made on size.
            Size = size;
            IsBcd = isBcd;
        }

        /// <inheritdoc />
        public override object Clone() {
            // Keeps Size and IsBcd, so the subclasses Bool and Enum override this method with
            // their own copy.
            return new U(Size, IsBcd);
        }

        /// <inheritdoc />
        public override string ToString() {
            return "U";
        }
    }
}
