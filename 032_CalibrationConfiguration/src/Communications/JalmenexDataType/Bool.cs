/*
 * Describes a Jalmenex boolean carried as an unsigned value, 2 bytes by default, together with the
 * raw codes that stand for false and true. Size and IsBcd come from U.
 */
using System.Xml.Serialization;

namespace Calibration.Configuration.Communications.JalmenexDataType
{
    [XmlType(TypeName = "Bool")]
    public class Bool : U
    {
        [XmlAttribute]
        public ushort FalseValue { get; set; }

        [XmlAttribute]
        public ushort TrueValue { get; set; }

        /// <summary>
        /// Size starts at 2, and both codes stay 0 until they are set.
        /// </summary>
        private Bool() : base(2)
        {
        }

        public Bool(ushort falseVal, ushort trueVal, int size = 2, bool isBcd = false) : base(size, isBcd)
        {
            FalseValue = falseVal;
            TrueValue = trueVal;
        }

        public override object Clone()
        {
            return new Bool(FalseValue, TrueValue, Size, IsBcd);
        }

        public override string ToString() => nameof(Bool);
    }
}
