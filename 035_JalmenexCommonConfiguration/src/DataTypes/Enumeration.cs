/*
 * Holds the enumeration variants a parameter can take, plus a default variant. Every constructor
 * builds Values and then sets DefaultValue to the first entry of Values, or to null when Values is
 * empty.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Jalmenex.CommonConfiguration.Extensions;

namespace Jalmenex.CommonConfiguration.DataTypes
{
    /// <summary>
    /// Класс предоставляет доступ к установленным в устройстве значениям энумератора 
    /// </summary>
    [Serializable]
    public class Enumeration {
        #region Publics
        /// <summary>
        /// Значение по умолчанию
        /// </summary>
        [Browsable(false)]
        [LocalizedDisplayName("DefaultValue")]
        public EnumValue DefaultValue { get; set; }

        /// <summary>
        /// Значения описанные в устройстве
        /// </summary>
        [XmlArray(ElementName = "Values")]
        [LocalizedDisplayName("Values")]
        public BindingList<EnumValue> Values { get; set; }
        #endregion

        #region Ctors
        /// <inheritdoc />
        public Enumeration(BindingList<EnumValue> values)
        {
            // BindingList wraps the given list instead of copying it, so later changes to values
            // also show up here. A null values throws.
            Values = new BindingList<EnumValue>(values);
            DefaultValue = Values.FirstOrDefault();
        }

        /// <inheritdoc />
        public Enumeration()
        {
            Values = new BindingList<EnumValue>();
            // Values is still empty here, so DefaultValue is always null.
            DefaultValue = Values.FirstOrDefault();
        }

        /// <inheritdoc />
        public Enumeration(Enumeration enumeration)
        {
            Values = new BindingList<EnumValue>();
            // Each item is copied into a new EnumValue, so editing the copy's items leaves the
            // source untouched.
            foreach (var item in enumeration.Values)
            {
                Values.Add(new EnumValue() { Id = item.Id, Name = item.Name });
            }
            DefaultValue = Values.FirstOrDefault();
        }
        #endregion

        #region Public functions
        /// <inheritdoc />
        public override string ToString()
        {
            return "Enumeration";
        }
        #endregion
    }
}
