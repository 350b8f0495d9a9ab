using System;
using System.Runtime.Serialization;
using Configurer.CommonObjects.Interfaces;
using FenleLix.Localization.Properties;

namespace Configurer.CommonObjects.DataValidators
{

    /// <summary>
    /// Валидатор связанного значения.
    /// Вид валидатора определяется исключительно, исходя из вида родительского элемента.
    /// В данный момент валидатор используется исключительно связанного значения перечисления.
    /// Для перечисления он проверяет лишь, что связанное значение выбрано. Сверять его с другими не нужно.
    /// В случае если связанное значение выбрано, никаких проверок производить не будет.
    /// </summary>
    [DataContract]
    public class LinkedValueValidator : IValidator
    {

        /// <summary>
        /// Always accepts. LastErrorMessage therefore stays null.
        /// </summary>
        public bool Validate(object value)
        {
            return true;
        }

        public string LastErrorMessage { get; private set; }

        /// <summary>
        /// Рандом, испольуемый для генерации случайных значений
        /// </summary>
        [IgnoreDataMember]
        private Random _rand = new Random();
    }
}
