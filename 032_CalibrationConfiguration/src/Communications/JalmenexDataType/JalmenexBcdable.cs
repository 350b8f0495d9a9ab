using System.Xml.Serialization;

namespace Calibration.Configuration.Communications.JalmenexDataType
{
    /// <summary>
    /// Base for the Jalmenex types whose digits may be BCD coded.
    /// </summary>
    public abstract class JalmenexBcdable : JalmenexBase
    {
        [XmlAttribute]
        public bool IsBcd { get; set; }
    }
}
