using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Jalmenex.CommonConfiguration.Communications;
using Jalmenex.CommonConfiguration.Extensions;
using Jalmenex.CommonConfiguration.NodeOptions;
using Jalmenex.CommonConfiguration.Properties;
using Jalmenex.CommonConfiguration.ValueConversionSettings;
using Jalmenex.CommonConfiguration.ValueValidators;

namespace Jalmenex.CommonConfiguration.TreeNodes {
    /// <summary>
    /// Представляет параметр каталога
    /// </summary>
    [Serializable]
    public class Parameter : Node {
        #region Privates
        /// <summary>
        /// Backing fields. The property setters write them directly, without raising
        /// PropertyChanged.
        /// </summary>
        private ValueValidator _validator;
        private string _valueType;
        private object _defaultValue;
        #endregion

        #region Publics
        /// <summary>
        /// Суффикс для отображения в интрефейсе
        /// </summary>
        [XmlAttribute]
        [LocalizedDisplayName("Suffix")]
        [LocalizedCategory("Configurer")]
        public string Suffix { get; set; }

        /// <summary>
        /// Признак участия в конфигурировании
        /// </summary>
        [XmlAttribute]
        [LocalizedDisplayName("IsOperative")]
        [LocalizedCategory("Configurer")]
        public bool IsOperative { get; set; }

        /// <summary>
        /// Видимость значения параметра
        /// </summary>
        [XmlAttribute]
        [LocalizedDisplayName("IsVisible")]
        [LocalizedCategory("Configurer")]
        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// Признак только для чтения
        /// </summary>
        [XmlAttribute]
        [LocalizedDisplayName("IsReadOnly")]
        [LocalizedCategory("Configurer")]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Тип значения (профили типов можно найти в конфигураторе)
        /// </summary>
        [LocalizedDisplayName("ValueType")]
        [LocalizedCategory("Value")]
        public string ValueType {
            get { return _valueType; }
            set { _valueType = value; }
        }

        /// <summary>
        /// Значение по умолчанию
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedDisplayName("DefaultValue")]
        [LocalizedCategory("Value")]
        public object DefaultValue {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        /// <summary>
        /// Валидатор для значения.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedDisplayName("Validator")]
        [LocalizedCategory("Value")]
        public ValueValidator Validator {
            get { return _validator; }
            set { _validator = value; }
        }

        /// <summary>
        /// Не используется
        /// </summary>
        [XmlAttribute]
        [LocalizedDisplayName("DesiredView")]
        [LocalizedCategory("Value")]
        public string DesiredView { get; set; }

        /// <summary>
        /// Связь с устройством
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [LocalizedDisplayName("Communication")]
        [LocalizedCategory("Configurer")]
        public NodeCommunication Communication { get; set; }

        /// <summary>
        /// Переопределенные пользователем настройки параметра конвертации к запросам и из запросов 
        /// </summary>
        [Browsable(false)]
        public ValueConversionSettings.BaseConversationSettings Settings { get; set; }
        #endregion

        #region Ctors

        /// <summary>
        /// Защищенный ctor для сериализации
        /// </summary>
        private Parameter() {
        }

        /// <summary>
        /// Базовый ctor
        /// </summary>
        /// <param name="id">Идентификатор в дереве узлов</param>
        /// <param name="paranetId">Идентификатор родителя в дереве</param>
        /// <param name="uniqueId">Глобальный уникальный идентификатор</param>
        /// <param name="valueType">Тип значения</param>
        public Parameter(int id, int paranetId, Guid uniqueId, string valueType = "") :
            base(id, paranetId, uniqueId) {
            // The base constructor already set the ids and an empty Options list. This only sets
            // the display name.
            Name = Resources.Parameter;
            _valueType = valueType;
            // Yields null when no settings or no DefaultValueManager are attached, because both
            // steps use null checks.
            _defaultValue = ConfigurationSettings?.DefaultValueManager?.TypeNameToValue(_valueType);
        }
        #endregion

        #region Public functions
        /// <summary>
        /// Создание параметра по образцу
        /// </summary>
        /// <param name="id">Идентификатор в дереве узлов</param>
        /// <param name="paranetId">Идентификатор родителя в дереве</param>
        /// <returns>Поленая копия шаблона</returns>
        public override Node CreateFromTemplate(int id, int paranetId) {
            // A null DefaultValue is reused as it is. A class other than string is copied through a
            // constructor that takes an instance of its own type, as Enumeration(Enumeration)
            // does. Strings and boxed structs such as FixPoint are reused as they are.
            object defaultValue = (DefaultValue != null && DefaultValue.GetType().IsClass && (DefaultValue.GetType() != typeof (string))) == true
                ? Activator.CreateInstance(DefaultValue.GetType(), DefaultValue)
                : DefaultValue;
            // The validator and the communication are copied through Copy and Clone. A null
            // validator or communication stays null. Options becomes a new list over the same
            // option objects, and ConfigurationSettings and Settings are shared.
            return  new Parameter(id, paranetId, Guid.NewGuid()) {
                Suffix = Suffix,
                IsOperative = IsOperative,
                IsVisible = IsVisible,
                IsReadOnly = IsReadOnly,
                Validator = Validator?.Copy(),
                DefaultValue = defaultValue,
                Communication = (NodeCommunication)Communication?.Clone(),
                ValueType = ValueType,
                Name = Name,
                ConfigurationSettings = ConfigurationSettings,
                Settings = Settings,
                Options = new List<NodeOption>(Options)
            };
        }

        /// <summary>
        /// Получение HashCode параметра
        /// </summary>
        /// <param name="value">Значение для хэширования</param>
        /// <returns>HashCode</returns>
        public virtual int GetIdentityHashCode(object value = null) {
            // Communication must be non-null. A null value falls back to DefaultValue, which must
            // then be non-null. For example, a communication hash of 5 and a value hash of 3 give
            // 17 + 115 + 69 = 201.
            return 17 + 23 * Communication.GetIdentityHashCode() + 23 * (value != null ? value.CalculateHash() : DefaultValue.CalculateHash());
        }
        #endregion
    }
}
