/*
 * Jalmenex descriptor written under STORED_DOT. The public constructor pins Size to 1, so
 * instances differ only in IsBcd and Clone passes just that flag.
 */
using System.Xml.Serialization;

namespace Calibration.Configuration.Communications.JalmenexDataType
{
    [XmlType(TypeName = "STORED_DOT")]
    public class StoredDot : JalmenexBcdable
    {
        private StoredDot()
        {
        }

        public StoredDot(bool isBcd = false)
        {
            Size = 1;
            IsBcd = isBcd;
        }

        public override object Clone()
        {
            return new StoredDot(IsBcd);
        }

        public override string ToString() => "STORED_DOT";
    }
}
