using System;
using System.Xml.Serialization;

namespace Jalmenex.CommonConfiguration.Communications.JalmenexDataType {
    /// <summary>
    /// Тип данных со знаком, записываемый в два 16-битных регистра(первый - Int64 > значение > UInt16, второй - UInt16 > значение > UInt16.MinValue), может участвовать в представлении как IEE-выражение
    /// </summary>
    [XmlType(TypeName = "I")]
    public class I : JalmenexBcdable {
        /// <summary>
        /// Защищенный ctor для сериализации
        /// </summary>
        private I() {
        }

        /// <inheritdoc />
        public I(int size = 2, bool isBcd = false) {
            // The default size is 2. No range check is made on size.
            Size = size;
            IsBcd = isBcd;
        }

        /// <inheritdoc />
        public override object Clone() {
            // Keeps Size and IsBcd.
            return new I(Size, IsBcd);
        }

        /// <inheritdoc />
        public override string ToString() {
            // Matches the XmlType name. JalmenexCommunication hashes this text, so renaming it
            // changes identity hashes.
            return "I";
        }
    }
}
