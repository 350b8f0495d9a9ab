using System;
using System.Xml.Serialization;

namespace Calibration.Configuration.Communications.JalmenexDataType
{
    /// <summary>
    /// Every concrete Jalmenex type must be listed here for XmlSerializer to read and write it through
    /// this base.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(Float))]
    [XmlInclude(typeof(Ascii))]
    [XmlInclude(typeof(StoredDot))]
    [XmlInclude(typeof(ClkFrmDateTime))]
    [XmlInclude(typeof(U))]
    [XmlInclude(typeof(Enum))]
    [XmlInclude(typeof(Bool))]
    [XmlInclude(typeof(DecDot))]
    [XmlInclude(typeof(DecDotSgnd))]
    [XmlInclude(typeof(I))]
    [XmlInclude(typeof(ClkFrmTime))]
    public abstract class JalmenexBase : ICloneable
    {
        /// <summary>
        /// Длина - в байтах
        /// </summary>
        [XmlAttribute]
        public int Size { get; set; }

        public abstract object Clone();
    }
}
