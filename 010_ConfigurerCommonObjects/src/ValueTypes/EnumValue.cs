/*
 * Represents an enumeration value as a list of allowed entries plus the selected one. Its text
 * form is the selected entry's title. Equality requires the same allowed entries in the same order
 * and an equal selection. The hash uses only the allowed entries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Configurer.CommonObjects.ValueTypes
{
    /// <summary>
    /// Значение перечисляемого типа
    /// </summary>
    [DataContract]
    public class EnumValue
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="elementPossibleValues">Возможные значения</param>
        /// <param name="selectedValue">Выбранное значение</param>
        public EnumValue(IReadOnlyList<Enum> elementPossibleValues, Enum selectedValue, int deviceValueShift = 0)
        {
            ElementPossibleValues = elementPossibleValues;
            SelectedValue = selectedValue;
        }

        /// <summary>
        /// Все возможные значения.
        /// </summary>
        [DataMember]
        public IReadOnlyList<Enum> ElementPossibleValues { get; private set; }

        /// <summary>
        /// Выбранное значение.
        /// </summary>
        [DataMember]
        public Enum SelectedValue { get; set; }

        #region Object overrides

        /// <summary>
        /// Преобразует значение перечисляемого типа в текст.
        /// </summary>
        /// <returns>Вывбранное значение</returns>
        public override string ToString()
        {
            return SelectedValue.ToString();
        }

        public override bool Equals(object obj)
        {
            EnumValue enumValue = obj as EnumValue;
            if (enumValue == null) return false;

            // Compares the lists entry by entry in order, so the same entries in a different order
            // are not equal.
            if (ElementPossibleValues.SequenceEqual(enumValue.ElementPossibleValues))
            {
                // Enum is a struct without its own Equals override, so this compares its Title and
                // Value fields.
                return SelectedValue.Equals(enumValue.SelectedValue);
            }
            return false;
        }

        protected bool Equals(EnumValue other)
        {
            // With two arguments this calls the static object.Equals on the lists, not
            // SequenceEqual, so it follows the lists' own Equals rather than comparing their
            // contents.
            if (Equals(ElementPossibleValues, other.ElementPossibleValues))
            {

                return SelectedValue.Equals(other.SelectedValue);
            }
            return false;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 0;
                // Leaving SelectedValue out keeps the hash consistent with Equals. Values that
                // differ only in their selection share a hash, and a null list gives 0.
                if (ElementPossibleValues != null)
                {
                    foreach (var value in ElementPossibleValues)
                    {
                        hash = (hash * 397) ^ value.GetHashCode();
                    }
                }
                return hash;
            }
        }

        #endregion
    }
}
