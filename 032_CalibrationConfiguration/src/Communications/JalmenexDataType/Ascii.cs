/*
 * Jalmenex descriptor for an ASCII text field whose byte length the caller fixes; XmlSerializer
 * writes it under the type name ASCII.
 */
using System.Xml.Serialization;

namespace Calibration.Configuration.Communications.JalmenexDataType
{
    [XmlType(TypeName = "ASCII")]
    public class Ascii : JalmenexBase
    {
        private Ascii()
        {
        }

        public Ascii(int size)
        {
            Size = size;
        }

        public override object Clone()
        {
            return new Ascii(Size);
        }

        public override string ToString() => "ASCII";
    }
}
