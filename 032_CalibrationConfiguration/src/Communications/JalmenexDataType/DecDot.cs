/*
 * Jalmenex descriptor written under DEC_dot. The public constructor fixes Size at 1, so only the
 * BCD flag varies and Clone carries just that flag.
 */
using System.Xml.Serialization;

namespace Calibration.Configuration.Communications.JalmenexDataType
{
    [XmlType(TypeName = "DEC_dot")]
    public class DecDot : JalmenexBcdable
    {
        private DecDot()
        {
        }

        public DecDot(bool isBcd = false)
        {
            Size = 1;
            IsBcd = isBcd;
        }

        public override object Clone()
        {
            return new DecDot(IsBcd);
        }

        public override string ToString() => "DEC_dot";
    }
}
