/*
 * Jalmenex floating-point descriptor, 4 bytes by default, with a flag for an attached time stamp.
 * It has no BCD flag because it derives straight from JalmenexBase.
 */
using System.Xml.Serialization;

namespace Calibration.Configuration.Communications.JalmenexDataType
{
    public class Float : JalmenexBase
    {
        [XmlAttribute]
        public bool HasTimeStamp { get; set; }

        private Float()
        {
        }

        public Float(int size = 4, bool hasTimeStamp = false)
        {
            Size = size;
            HasTimeStamp = hasTimeStamp;
        }

        public override object Clone()
        {
            return new Float(Size, HasTimeStamp);
        }

        public override string ToString() => nameof(Float);
    }
}
