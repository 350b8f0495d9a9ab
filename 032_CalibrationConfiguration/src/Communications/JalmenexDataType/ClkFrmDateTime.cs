/*
 * Describes a Jalmenex clock field by its byte size, a template byte, BCD coding, and whether day
 * and month count from 1. ClkFrmTime derives from it, which is why this constructor is protected
 * rather than private.
 */
using System.Xml.Serialization;

namespace Calibration.Configuration.Communications.JalmenexDataType
{
    [XmlType(TypeName = "CLK_frm_DateTime")]
    public class ClkFrmDateTime : JalmenexBcdable
    {
        /// <summary>
        /// Тип шаблона
        /// </summary>
        [XmlAttribute]
        public byte ClockTemplate { get; set; }

        /// <summary>
        /// Дни/месяцы в таймере/календаре начинаются с 1
        /// </summary>
        [XmlAttribute]
        public bool DayMonthStartFromOne { get; set; }

        protected ClkFrmDateTime()
        {
        }

        /// <summary>
        /// oneStart maps to DayMonthStartFromOne. Both flags default to false, so new
        /// ClkFrmDateTime(4, 1) gives a binary clock with DayMonthStartFromOne off.
        /// </summary>
        public ClkFrmDateTime(int size, byte clockTemplate, bool isBcd = false, bool oneStart = false)
        {
            Size = size;
            IsBcd = isBcd;
            ClockTemplate = clockTemplate;
            DayMonthStartFromOne = oneStart;
        }

        public override object Clone()
        {
            return new ClkFrmDateTime(Size, ClockTemplate, IsBcd, DayMonthStartFromOne);
        }

        public override string ToString() => "CLK_frm_DateTime";
    }
}
