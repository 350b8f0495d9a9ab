/*
 * Jalmenex descriptor written under DEC_dot_SGND. Like DecDot it is one byte wide with only the
 * BCD flag open to choice, and Clone rebuilds it from that flag alone.
 */
using System.Xml.Serialization;

namespace Calibration.Configuration.Communications.JalmenexDataType
{
    [XmlType(TypeName = "DEC_dot_SGND")]
    public class DecDotSgnd : JalmenexBcdable
    {
        private DecDotSgnd()
        {
        }

        public DecDotSgnd(bool isBcd = false)
        {
            Size = 1;
            IsBcd = isBcd;
        }

        public override object Clone()
        {
            return new DecDotSgnd(IsBcd);
        }

        public override string ToString() => "DEC_dot_SGND";
    }
}
