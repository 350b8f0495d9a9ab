using System.Xml.Serialization;

namespace Jalmenex.CommonConfiguration.Communications.JalmenexDataType {
    /// <summary>
    /// Доступ к часам внутри устройства, в данном параметре устанавливается тип отображаемых часов
    /// </summary>
    /// <remarks>0 - дата и время
    /// 1 - дата
    /// 2 - месяц день недели
    /// 3 - месяц день
    /// 4 - неделя день
    /// 5 - месяц
    /// 6 - день недели
    /// 7 - день
    /// 8 - время</remarks>
    [XmlType(TypeName = "CLK_frm_DateTime")]
    public class ClkFrmDateTime : JalmenexBcdable {
        /// <summary>
        /// ClockTemplate
        /// </summary>
        [XmlAttribute]
        public byte ClockTemplate { get; set; }

        /// <summary>
        /// Если true, то нумерация дней недели и месяцев будет начинаться от 1 иначе - от 0. К примеру: 1 декабря 2019 вторник - дата = 1 месяц 12 день недели 1 при [true] или [0 11 1], если [false]
        /// </summary>
        [XmlAttribute]
        public bool DayMonthStartFromOne { get; set; }

        /// <summary>
        /// Защищенный ctor для сериализации
        /// </summary>
        protected ClkFrmDateTime() {
        }

        /// <inheritdoc />
        public ClkFrmDateTime(int size, byte clockTemplate, bool isBcd = false, bool oneStart = false) {
            // JalmenexBcdable has no constructor taking these values, so they are set here
            // directly.
            Size = size;
            IsBcd = isBcd;
            ClockTemplate = clockTemplate;
            DayMonthStartFromOne = oneStart;
        }

        /// <inheritdoc />
        public override object Clone() {
            // Keeps every setting, including the day and month numbering start.
            return new ClkFrmDateTime(Size, ClockTemplate, IsBcd, DayMonthStartFromOne);
        }

        /// <inheritdoc />
        public override string ToString() {
            // Matches the XmlType name. JalmenexCommunication hashes this text, so renaming it
            // changes identity hashes.
            return "CLK_frm_DateTime";
        }
    }
}
