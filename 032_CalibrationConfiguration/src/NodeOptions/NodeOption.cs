/*
 * Abstract base for options attached to a node, holding only a Name. Its XmlInclude list lets
 * XmlSerializer read and write each listed option through this base.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Calibration.Configuration.NodeOptions
{
    [DataContract]
    [Serializable]
    [XmlInclude(typeof(CoefBOption))]
    [XmlInclude(typeof(CoefKOption))]
    [XmlInclude(typeof(CoefOption))]
    [XmlInclude(typeof(SignalOption))]
    [XmlInclude(typeof(PresetOption))]
    public abstract class NodeOption
    {
        [XmlAttribute]
        [DataMember(Name = "n")]
        public string Name { get; set; }
    }
}
