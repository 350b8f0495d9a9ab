/*
 * Validates that a value is a string no longer than a fixed maximum. It records the reason for the
 * last result in LastErrorMessage, and two instances are equal when their maximum lengths match.
 */
using System;
using System.Runtime.Serialization;
using Configurer.CommonObjects.Interfaces;
using FenleLix.Localization.Properties;

namespace Configurer.CommonObjects.DataValidators
{
    /// <summary>
    /// Валидатор строковых значений. Проверяет, что длина строки не превышает
    /// максимально допустимую
    /// </summary>
    [DataContract]
    public class BaseStringValidator : IValidator
    {
        /// <summary>
        /// Максимальный размер строки
        /// </summary>
        [DataMember]
        private readonly int _stringMaxSize;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="valueSize">Ограничение по размеру строки</param>
        public BaseStringValidator(int valueSize)
        {
            _stringMaxSize = valueSize;
        }

        public bool Validate(object value)
        {
            // Null and non-string values both fail here with the format error.
            string stringValue = value as string;
            if (stringValue == null)
            {
                LastErrorMessage = Resources.ParamValueWrongFormatError;
                return false;
            }

            // The limit is inclusive: with a maximum of 8, an 8-character string passes and a
            // 9-character one fails, with the limit appended to the message.
            if (stringValue.Length > _stringMaxSize)
            {
                LastErrorMessage = $"{Resources.StringMaxLengthError} {_stringMaxSize}";
                return false;
            }

            // A successful check clears any previous message, so Parameter copies an empty
            // ErrorText after valid input.
            LastErrorMessage = String.Empty;
            return true;
        }

        public string LastErrorMessage { get; private set; }

        public override bool Equals(object obj)
        {
            var validator = obj as BaseStringValidator;
            if (validator == null) return false;
            return Equals(validator);
        }

        /// <summary>
        /// Equality on the limit alone is what Parameter.ParameterTypeEquality relies on to match
        /// validators.
        /// </summary>
        protected bool Equals(BaseStringValidator other)
        {
            return _stringMaxSize == other._stringMaxSize;
        }

        public override int GetHashCode()
        {
            // The hash is the limit itself, which keeps it consistent with Equals.
            return (_stringMaxSize);
        }
    }
}
