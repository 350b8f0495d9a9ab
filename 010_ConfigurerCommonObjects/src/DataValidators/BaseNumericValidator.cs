/*
 * Abstract base for validators that check a value against a numeric range. It exposes the bounds
 * as objects and leaves validation and the error message to subclasses.
 */
using System.Runtime.Serialization;
using Configurer.CommonObjects.Interfaces;

namespace Configurer.CommonObjects.DataValidators
{
    /// <summary>
    /// Базовый класс валидатора числовых значений
    /// </summary>
    [DataContract]
    public abstract class BaseNumericValidator : IValidator
    {
        public abstract bool Validate(object value);

        public abstract string LastErrorMessage { get; protected set; }

        /// <summary>
        /// Boxed bound values, so callers can read them without knowing the generic type.
        /// </summary>
        public abstract object MinValue{ get; }

        public abstract object MaxValue { get; }
    }
}
