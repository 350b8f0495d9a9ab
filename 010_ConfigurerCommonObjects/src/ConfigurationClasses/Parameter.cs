/*
 * Models one configuration parameter: its value, metadata, optional validator and a display status
 * derived from validation. A user edit goes through the Value setter, which validates and sets
 * ErrorStatus or EditedStatus. A value read from the device goes through UpdateValueFromDevice,
 * which clears the changed flag and shows a status only on error. Both paths raise ValueChanged
 * and StatusChanged for listeners. Status is not serialized, so OnDeserialized rebuilds it from
 * IsValueError after loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.Interfaces;
using Configurer.CommonObjects.ProjectClasses;
using Configurer.CommonObjects.ValueTypes;
using Jalmenex.Common.Tools.Logging;

namespace Configurer.CommonObjects.ConfigurationClasses
{
    /// <summary>
    /// Класс параметра
    /// </summary>
    [DataContract(IsReference = true)]
    public class Parameter : ICloneable
    {
        [DataMember] private object _value;
        private bool _isValueError;
        [DataMember] private readonly IValidator _validator;
        /// <summary>
        /// Status is kept out of serialization; it is either rebuilt after load or assigned again
        /// by the value paths.
        /// </summary>
        private IStatus _status;

        public Parameter(string name, AccessRights readWriteRights, ElementType parameterType,
            IEnumerable<Attribute> attributes, IEnumerable<IOption> options, IParametersCommunication comParams,
            object value, ParameterCatalogue parent, IValidator validator = null,
            ElementDesiredView desiredView = ElementDesiredView.None, string suffix = "", bool isOpearive = false,
            Guid? id = null)
        {
            AccessRights = readWriteRights;
            ParameterType = parameterType;
            DesiredView = desiredView;
            Name = name;
            Suffix = suffix;
            CommunicationParameters = comParams;
            Options = new List<IOption>(options);
            Attributes = attributes;
            _value = value;
            _validator = validator;
            IsOperative = isOpearive;
            Parent = parent;
            // A missing or empty id gets a new Guid, so every parameter ends up with a non-empty
            // Id; Clone passes the existing Id so the copy keeps it.
            Id = id == null || id == Guid.Empty ? Guid.NewGuid() : id.Value;
        }

        [DataMember] public IEnumerable<Attribute> Attributes { get; private set; }
        [DataMember] public bool IsOperative { get; private set; }
        [DataMember] public AccessRights AccessRights { get; private set; }
        [DataMember] public ElementType ParameterType { get; private set; }
        [DataMember] public ElementDesiredView DesiredView { get; private set; }
        [DataMember] public string Name { get; private set; }
        [DataMember] public string Suffix { get; private set; }
        [DataMember] public ParameterCatalogue Parent { get; private set; }

        public object Value
        {
            get { return _value; }
            set
            {
                // Assigning an equal value does nothing: no event fires and the status stays as it
                // is.
                if (object.Equals(_value, value))
                    return;
                _value = value;
                // Fires before validation, so ValueChanged handlers still see the previous
                // IsValueError, ErrorText and Status.
                OnValueChanged();
                // With no validator, IsValueError keeps its earlier value, so the branch below
                // depends on whatever error state the parameter already had.
                if (_validator != null)
                {
                    IsValueError = !_validator.Validate(value);
                    ErrorText = _validator.LastErrorMessage;
                }
                // A rejected value shows ErrorStatus and leaves IsChanged untouched; only an
                // accepted value is marked changed and shown as edited.
                if (IsValueError)
                {
                    Status = new ErrorStatus();
                }
                else
                {
                    Status = new EditedStatus();
                    IsChanged = true;
                }
            }
        }

        /// <summary>
        /// Наличие ошибочного значения
        /// </summary>
        [DataMember]
        public bool IsValueError
        {
            get { return _isValueError; }
            set
            {
                _isValueError = value;
                // Clearing the error also clears the text. In the Value setter, ErrorText is then
                // set again from the validator's LastErrorMessage.
                if (!value) ErrorText = string.Empty;
            }
        }

        /// <summary>
        /// Текст ошибки
        /// </summary>
        [DataMember]
        public string ErrorText { get; private set; }

        /// <summary>
        /// Номер элемента конфигурации
        /// </summary>
        [DataMember]
        public IParametersCommunication CommunicationParameters { get; private set; }

        [DataMember] public Guid Id { get; private set; }
        [DataMember] public IEnumerable<IOption> Options { get; private set; }

        /// <summary>
        /// Полное название (с родительскими каталогами)
        /// </summary>
        public string FullName => $"{Parent?.FullName}.{Name}".TrimStart('.');

        public bool IsChanged { get; set; }

        #region Обработка статуса и ошибок

        /// <summary>
        /// Статус параметра
        /// </summary>
        [IgnoreDataMember]
        public IStatus Status
        {
            get { return _status; } 
            set
            {
                _status = value;
                OnStatusChanged();
            }
        }

        #endregion

        /// <summary>
        /// Applies a value read from the device. The parameter counts as unchanged afterwards, so
        /// its status becomes null unless the validator rejects the value. StatusChanged fires only
        /// if the status actually changes or the error text changes, and ValueChanged fires last
        /// and only if the value differs.
        /// </summary>
        public void UpdateValueFromDevice(object value)
        {
            var oldErrorText = ErrorText;
            var isValueChanged = !object.Equals(_value, value);
            _value = value;
            IStatus newStatus = null;
            // Values from the device are treated as not user-edited.
            IsChanged = false;
            if (_validator != null)
            {
                IsValueError = !_validator.Validate(value);
                ErrorText = _validator.LastErrorMessage;
                if (IsValueError)
                {
                    newStatus = new ErrorStatus();
                }
            }
            // Reassigns the status only if the old and new differ both by reference and by Name.
            // For example, EditedStatus to null reassigns, null to null skips, and an old
            // ErrorStatus against a new ErrorStatus skips.
            if (_status != newStatus && _status?.Equals(newStatus) != true)
            {
                Status = newStatus;
            }
            else if(!String.IsNullOrEmpty(ErrorText) && oldErrorText != ErrorText)
            {
                // Status kept the same, but a new non-empty error message arrived, so listeners
                // are told to refresh.
                OnStatusChanged();
            }
            // Runs after the status work, so ValueChanged handlers see the up-to-date error state.
            if (isValueChanged)
            {
                OnValueChanged();
            }
        }

        /// <summary>
        /// Checks structural compatibility with another parameter, not value equality. It compares
        /// communication parameters, type, attribute count and validator. CommunicationParameters
        /// must be non-null here, because Equals is called on it.
        /// </summary>
        public bool ParameterTypeEquality(Parameter otherParameter)
        {
            var isComParamsEqual = CommunicationParameters.Equals(otherParameter.CommunicationParameters);
            var isTypeSame = ParameterType == otherParameter.ParameterType;
            if (isTypeSame)
            {
                // For enums, the number of possible values must also match. If neither value is an
                // EnumValue, both counts are null and still compare equal.
                if (ParameterType == ElementType.Enum)
                {
                    var thisCount = (Value as EnumValue)?.ElementPossibleValues.Count;
                    var thatCount = (otherParameter.Value as EnumValue)?.ElementPossibleValues.Count;
                    isTypeSame = thisCount == thatCount;
                }
            }
            var isAttrsSame = Attributes.Count() == otherParameter.Attributes.Count();
            // When this parameter has no validator, the other must have none as well; otherwise
            // the validators' own Equals decides.
            var isValidatorsSame = otherParameter._validator == null;
            if (_validator != null)
            {
                isValidatorsSame = _validator.Equals(otherParameter._validator);
            }
            return isComParamsEqual && isTypeSame && isAttrsSame && isValidatorsSame;
        }

        [field: NonSerialized]
        public event EventHandler StatusChanged;

        public void OnStatusChanged()
        {
            StatusChanged?.Invoke(this, new EventArgs());
        }

        [field: NonSerialized]
        public event EventHandler ValueChanged;

        public void OnValueChanged()
        {
            ValueChanged?.Invoke(this, new EventArgs());
        }

        #region Object overrides

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Only the error state is restored after loading. A parameter without an error loads
            // with a null status.
            if (IsValueError)
            {
                Status = new ErrorStatus();
            }
        }

        /// <summary>
        /// Строковое представление параметра
        /// </summary>
        public override string ToString()
        {
            return $"{Name} -> {base.ToString()}";
        }

        #endregion

        #region Implementation of ICloneable

        /// <summary>
        /// Клонирование экземпляра
        /// </summary>
        public object Clone()
        {
            // The copy has no parent, the same Id, the same validator instance and shared
            // Attributes, while Options are copied into a new list by the constructor. Status,
            // IsChanged, IsValueError and ErrorText are not carried over.
            return new Parameter(Name, AccessRights, ParameterType, Attributes, Options, CommunicationParameters, Value, null, _validator, DesiredView, Suffix, IsOperative, Id);
        }

        #endregion
    }
}
