using System.Xml.Serialization;

namespace Jalmenex.CommonConfiguration.Communications.JalmenexDataType {
    /// <summary>
    /// Тип для работы с числами с плавающей точкой, преобразующий IEE-выражения(устанавливаемые в регистрах) в запросах в привычную человеку форму
    /// </summary>
    public class Float : JalmenexBase {
        /// <summary>
        /// Для записей в формат с плавающей точкой - если true, то и запись показывает последнюю отсчитанную временную метку
        /// </summary>
        [XmlAttribute]
        public bool HasTimeStamp { get; set; }

        /// <summary>
        /// Защищенный ctor для сериализации
        /// </summary>
        private Float() {
        }

        /// <inheritdoc />
        public Float(int size = 4, bool hasTimeStamp = false) {
            // The default size of 4 covers a single-precision value. The timestamp flag is stored
            // alongside it.
            Size = size;
            HasTimeStamp = hasTimeStamp;
        }

        /// <inheritdoc />
        public override object Clone() {
            // Keeps Size and HasTimeStamp. This type has no BCD flag.
            return new Float(Size, HasTimeStamp);
        }

        /// <inheritdoc />
        public override string ToString() {
            // Float has no XmlType, so XML uses the class name. JalmenexCommunication hashes this
            // text.
            return "Float";
        }
    }
}
