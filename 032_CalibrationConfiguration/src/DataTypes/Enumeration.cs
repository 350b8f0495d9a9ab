/*
 * Models a list of Id/Name pairs in a BindingList, together with a default entry, in a form
 * XmlSerializer can read and write. Every constructor sets DefaultValue to the first entry, or to
 * null when the list is empty.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace Calibration.Configuration.DataTypes
{
    [Serializable]
    public class Enumeration
    {
        [Browsable(false)]
        public EnumValue DefaultValue { get; set; }

        [XmlArray(ElementName = "Values")]
        public BindingList<EnumValue> Values { get; set; }

        public Enumeration(BindingList<EnumValue> values)
        {
            // BindingList's list constructor wraps the given list rather than copying it, so both
            // share the same items; a null argument throws ArgumentNullException.
            Values = new BindingList<EnumValue>(values);
            DefaultValue = Values.FirstOrDefault();
        }

        public Enumeration()
        {
            Values = new BindingList<EnumValue>();
            DefaultValue = Values.FirstOrDefault();
        }

        /// <summary>
        /// Unlike the list constructor, this one builds new EnumValue objects, so edits to the copy
        /// do not reach the source. DefaultValue becomes the first copied entry, not a copy of the
        /// source's default.
        /// </summary>
        public Enumeration(Enumeration enumeration)
        {
            Values = new BindingList<EnumValue>();
            foreach (var enumValue in enumeration.Values)
            {
                Values.Add(new EnumValue { Id = enumValue.Id, Name = enumValue.Name });
            }
            DefaultValue = Values.FirstOrDefault();
        }

        public override string ToString() => nameof(Enumeration);
    }

    [Serializable]
    public class EnumValue
    {
        [XmlAttribute]
        public int Id { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
    }
}
