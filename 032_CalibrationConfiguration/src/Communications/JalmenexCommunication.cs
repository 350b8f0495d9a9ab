/*
 * Holds the addressing data for a setting reached over Jalmenex: a hash name, a data-type
 * descriptor, and an optional index and channel index. Each is written both as an XML attribute or
 * element and as a data contract member with a short name. Clone builds a separate copy and
 * deep-copies the descriptor through its own Clone.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Calibration.Configuration.Communications.JalmenexDataType;

namespace Calibration.Configuration.Communications
{
    /// <summary>
    /// Describes how a setting is reached over the Jalmenex protocol.
    /// </summary>
    [System.Serializable]
    [DataContract]
    public class JalmenexCommunication : NodeCommunication
    {
        [XmlAttribute]
        [DataMember(Name = "hsh")]
        public string HashName { get; set; }

        /// <summary>
        /// There is no XmlAttribute here because the descriptor is a polymorphic object.
        /// XmlSerializer writes it as a child element, and the concrete type comes from the
        /// XmlInclude list on JalmenexBase.
        /// </summary>
        [DataMember(Name = "dtype")]
        public JalmenexBase JalmenexDataType { get; set; }

        [XmlAttribute]
        [DataMember(Name = "isIdx", EmitDefaultValue = false)]
        public bool IsIndexed { get; set; }

        /// <summary>
        /// With EmitDefaultValue = false, Index and ChannelIndex are left out of the contract
        /// output when they are 0, so a missing member reads back as 0.
        /// </summary>
        [DataMember(Name = "idx", EmitDefaultValue = false)]
        [XmlAttribute]
        public int Index { get; set; }

        [XmlAttribute]
        [DataMember(Name = "chIdx", EmitDefaultValue = false)]
        public int ChannelIndex { get; set; }

        public override object Clone()
        {
            // The null-conditional call keeps a null descriptor null in the copy instead of
            // throwing. Id is not copied, because the base constructor gives the copy a fresh one.
            return new JalmenexCommunication
            {
                HashName = HashName,
                JalmenexDataType = (JalmenexBase)JalmenexDataType?.Clone(),
                IsIndexed = IsIndexed,
                Index = Index,
                ChannelIndex = ChannelIndex,
            };
        }
    }
}
