using System.Runtime.Serialization;

namespace Configurer.CommonObjects.ValueTypes
{
    /// <summary>
    /// Строка перечисляемого типа
    /// </summary>
    [DataContract]
    public struct Enum
    {
        /// <summary>
        /// Заголовок
        /// </summary>
        [DataMember]
        public string Title { get; private set; }

        /// <summary>
        /// Значение
        /// </summary>
        [DataMember]
        public int Value { get; private set; }

        /// <summary>
        /// Chains to this() so the auto-property backing fields are assigned before the setters run
        /// in a struct.
        /// </summary>
        public Enum(string title, int value) : this()
        {
            Title = title;
            Value = value;
        }

        #region Object overrides

        /// <summary>
        /// Преобразует строку в текс.
        /// </summary>
        /// <returns>Заголовок строки</returns>
        public override string ToString()
        {
            // Title is what lists and combo boxes display. A default instance returns null.
            return Title;
        }

        #endregion
    }
}
