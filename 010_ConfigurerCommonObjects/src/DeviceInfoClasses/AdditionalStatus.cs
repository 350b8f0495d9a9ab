/*
 * Holds one extra device status made of a severity level and a message. Two instances are equal
 * when both the level and the message match.
 */
using System;
using System.Runtime.Serialization;

namespace Configurer.CommonObjects.DeviceInfoClasses
{
    /// <summary>
    /// Класс дополнительного статуса
    /// </summary>
    [DataContract]
    public class AdditionalStatus
    {
        [DataMember]
        public ErrorLevel ErrorLevel { get; private set; }

        [DataMember]
        public string Message { get; private set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="level">Степень ошибки</param>
        /// <param name="message">Сообщение об ошибке</param>
        public AdditionalStatus(ErrorLevel level, string message)
        {
            ErrorLevel = level;
            Message = message;
        }

        #region Object overrides

        public override bool Equals(object obj)
        {
            AdditionalStatus aditionalStatus = obj as AdditionalStatus;
            if (aditionalStatus == null) return false;
            // The message comparison is ordinal and treats two null messages as equal.
            return ErrorLevel == aditionalStatus.ErrorLevel && string.Equals(Message, aditionalStatus.Message);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null message adds 0 to the hash, which matches the null handling in Equals.
                return ((int)ErrorLevel * 397) ^ (Message != null ? Message.GetHashCode() : 0);
            }
        }

        #endregion
    }
}
