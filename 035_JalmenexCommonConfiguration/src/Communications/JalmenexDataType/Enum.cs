using System;
using System.Xml.Serialization;

namespace Jalmenex.CommonConfiguration.Communications.JalmenexDataType {
    /// <summary>
    /// Тип отображается в интерфейсе конфигурирования в качестве выпадающего списка с установленными в устройстве(прошива) вариантами
    /// </summary>
    public class Enum : U{
        /// <summary>
        /// Защищенный ctor для сериализации
        /// </summary>
        private Enum() : base(2) {
        }

        /// <inheritdoc />
        public Enum(int size = 2, bool isBcd = false) : base(size, isBcd) {
        }

        /// <inheritdoc />
        public override object Clone() {
            // Keeps Size and IsBcd.
            return new Enum(Size, IsBcd);
        }

        /// <inheritdoc />
        public override string ToString() {
            // This class has no XmlType, so the XML type name comes from the class name.
            // JalmenexCommunication hashes this text.
            return "Enum";
        }
    }
}
