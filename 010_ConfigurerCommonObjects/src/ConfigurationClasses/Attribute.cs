/*
 * Holds one named attribute of a configuration element: its value, access rights and element type.
 * Only the value can change after construction, and every assignment to it marks the attribute as
 * changed.
 */
using System;
using System.Runtime.Serialization;

namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// Класс свойства
    /// </summary>
    [DataContract]
    public sealed class Attribute
    {

        private object _value;
        [DataMember(IsRequired = false)] private object _attributeDefaultValue;
        [DataMember(IsRequired = false)] private object _attributeMaxValue;
        [DataMember(IsRequired = false)] private object _attributeMinValue;

        public Attribute(string name, object value, AccessRights readWriteRights, ElementType attributeType)
        {
            Name = name;
            // Assigns through the Value setter rather than the field, so IsChanged is already true
            // when the constructor returns.
            Value = value;
            AccessRights = readWriteRights;
            AttributeType = attributeType;
        }

        #region Properties

        /// <summary>
        /// Возвращает права свойства (Чтение и/или запись)
        /// </summary>
        [DataMember]
        public AccessRights AccessRights { get; private set; }

        /// <summary>
        /// Возвращает тип свойства (Целочисленный, династый и т.п)
        /// </summary>
        [DataMember]
        public ElementType AttributeType { get; private set; }

        /// <summary>
        /// Возвращает имя свойства
        /// </summary>
        [DataMember]
        public string Name { get; private set; }

        /// <summary>
        /// Возвращает значение свойства
        /// </summary>
        [DataMember]
        public object Value { get { return _value; } set { _value = value; IsChanged = true; } }

        #endregion

        public string CheckForErrors()
        {
            return "";
        }

        #region IStatus implementation

        /// <summary>
        /// Set to true by every Value assignment, even one that repeats the current value; nothing
        /// in this class sets it back to false.
        /// </summary>
        public bool IsChanged { get; private set; }

        #endregion
    }
}
