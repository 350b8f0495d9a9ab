/*
 * Checks that a value of type T lies within inclusive minimum and maximum bounds. It stores a
 * localized reason in LastErrorMessage after each call, and treats validators with equal bounds as
 * equal.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Configurer.CommonObjects.Interfaces;
using FenleLix.Localization.Properties;

namespace Configurer.CommonObjects.DataValidators
{
    /// <summary>
    /// Валидатор для сверки, что значение лежит в диапазоне
    /// </summary>
    /// <typeparam name="T">Тип валидатора</typeparam>
    [DataContract]
    public class NumericValidator<T> : BaseNumericValidator where T:IComparable
    {
        /// <summary>
        /// Минимально возможное значение
        /// </summary>
        [DataMember]
        private readonly T _minValue;
        /// <summary>
        /// Максимально возможное значение
        /// </summary>
        [DataMember]
        private readonly T _maxValue;

        public override object MinValue => _minValue;

        public override object MaxValue => _maxValue;


        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="minValue">Минимально возможное значение</param>
        /// <param name="maxValue">Максимально возможное значение</param>
		public NumericValidator(T minValue, T maxValue) 
        {
		    _minValue = minValue;
		    _maxValue = maxValue;
		}

        public override bool Validate(object value)
        {
            // Any string passes at once unless T is itself string. For example,
            // NumericValidator<int> accepts "abc", while NumericValidator<string> goes on to the
            // range checks.
            if (value is string && value.GetType() != typeof(T))
            {
                LastErrorMessage = string.Empty;
                return true;
            }
			// A value of another type, such as a long given to a validator of int, is rejected
			// with the format error.
			if (!(value is T)) {
	            LastErrorMessage = Resources.ParamValueWrongFormatError;
	            return false;
	        }
	        var val = (T) value;
            // The minimum is checked first, so a value below range never reaches the maximum
            // check.
            if (val.CompareTo(_minValue) < 0)
            {
                LastErrorMessage = string.Format(Resources.ParamValueMinRangeError,_minValue);
                return false;
            }
            // Bounds are inclusive. With bounds 0 and 10, the value 10 passes and 12 fails with
            // the maximum bound in the message.
            if (val.CompareTo(_maxValue) > 0)
            {
                LastErrorMessage = String.Format(Resources.ParamValueMaxRangeError, _maxValue);
                return false;
            }
            LastErrorMessage = String.Empty;
            return true;
        }

        /// <summary>
        /// Последнее сообщение об ошибке
        /// </summary>
        public override string LastErrorMessage { get; protected set; }

        public override bool Equals(object obj)
        {
            var validator = obj as NumericValidator<T>;
            if (validator == null) return false;
            return Equals(validator);
        }

        protected bool Equals(NumericValidator<T> other)
        {
            // Equality on both bounds is what lets Parameter.ParameterTypeEquality treat two
            // separately built validators as the same.
            return EqualityComparer<T>.Default.Equals(_minValue, other._minValue) && EqualityComparer<T>.Default.Equals(_maxValue, other._maxValue);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = EqualityComparer<T>.Default.GetHashCode(_minValue);
                // Mixes the two bound hashes with a multiplier; unchecked lets the product wrap
                // instead of overflowing.
                hashCode = (hashCode * 397) ^ EqualityComparer<T>.Default.GetHashCode(_maxValue);
                return hashCode;
            }
        }
    }
}
