/*
 * Checks that a value is a string within a maximum length and keeps the message of the last check.
 * Validators with the same limit compare equal.
 */
using System.Runtime.Serialization;
using Configurer.CommonObjects.Interfaces;
using FenleLix.Localization.Properties;

namespace CommonMxCommunication.Validators
{
    [DataContract]
    public class StringValidator : IValidator
    {
        [DataMember]
        readonly int _stringMaxSize;

        public StringValidator(int valueSize)
        {
            // One less than the value size: a size of 16 allows up to 15 characters, counted as
            // .NET chars.
            _stringMaxSize = valueSize - 1;
        }
        public bool Validate(object value)
        {
            var stringValue = value as string;
            // Null or any non-string value fails as a format error.
            if (stringValue == null)
            {
                LastErrorMessage = Resources.ParamValueWrongFormatError;
                return false;
            }
            if (stringValue.Length > _stringMaxSize)
            {
                LastErrorMessage = string.Format(Properties.Resources.StringMaxLengthError, _stringMaxSize);
                return false;
            }

            // Cleared on success so a message from an earlier failed call is not reported.
            LastErrorMessage = string.Empty;
            return true;
        }

        public string LastErrorMessage { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as StringValidator;
            return other != null && Equals(other);
        }

        protected bool Equals(StringValidator other)
        {
            return _stringMaxSize == other._stringMaxSize;
        }

        /// <summary>
        /// The hash is the limit itself, consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return _stringMaxSize;
        }
    }
}
