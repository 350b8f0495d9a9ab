/*
 * Option recording whether a value should be restored, serialized as preset; the flag is omitted
 * from the contract output when it is false.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Calibration.Configuration.NodeOptions
{
    [Serializable]
    [DataContract(Name = "preset", Namespace = "config")]
    public class PresetOption : NodeOption
    {
        [XmlAttribute]
        [DataMember(Name = "r", EmitDefaultValue = false)]
        public bool RestoreValue { get; set; }

        public PresetOption(bool restore)
        {
            RestoreValue = restore;
        }

        /// <summary>
        /// Public parameterless constructor that XmlSerializer calls when reading; RestoreValue
        /// then starts false.
        /// </summary>
        public PresetOption()
        {
        }
    }
}
