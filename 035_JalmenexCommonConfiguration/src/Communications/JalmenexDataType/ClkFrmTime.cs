/*
 * Clock data type serialized as CLK_frm_Time. It reuses the ClkFrmDateTime fields and constructor,
 * with its own Clone and type name.
 */
using System.Xml.Serialization;

namespace Jalmenex.CommonConfiguration.Communications.JalmenexDataType {
    /// <summary>
    /// Времени( <see cref="ClkFrmDateTime"/>) 
    /// </summary>
    [XmlType(TypeName = "CLK_frm_Time")]
    public class ClkFrmTime : ClkFrmDateTime {
        private ClkFrmTime() {
        }

        /// <inheritdoc />
        public ClkFrmTime(int size, byte clockTemplate, bool isBcd = false) : base(size, clockTemplate, isBcd) {
        }

        /// <inheritdoc />
        public override object Clone() {
            return new ClkFrmTime(Size, ClockTemplate, IsBcd);
        }
        /// <inheritdoc />
        public override string ToString() {
            // JalmenexCommunication hashes this text, so changing it changes the identity hash of
            // any communication that uses this type.
            return "CLK_frm_Time";
        }
    }
}
