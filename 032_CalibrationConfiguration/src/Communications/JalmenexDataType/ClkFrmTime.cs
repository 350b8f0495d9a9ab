/*
 * Clock descriptor written under CLK_frm_Time that reuses the date-time fields. Its constructor
 * passes no day/month flag to the base, which leaves DayMonthStartFromOne false.
 */
using System.Xml.Serialization;

namespace Calibration.Configuration.Communications.JalmenexDataType
{
    [XmlType(TypeName = "CLK_frm_Time")]
    public class ClkFrmTime : ClkFrmDateTime
    {
        private ClkFrmTime()
        {
        }

        public ClkFrmTime(int size, byte clockTemplate, bool isBcd = false) : base(size, clockTemplate, isBcd)
        {
        }

        public override object Clone()
        {
            return new ClkFrmTime(Size, ClockTemplate, IsBcd);
        }

        public override string ToString() => "CLK_frm_Time";
    }
}
