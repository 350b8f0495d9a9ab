using System;

namespace Jalmenex.CommonConfiguration.ValueValidators {
    /// <summary>
    /// Валидатор значения из связанного списка (значение должно быть одним из вариантов энумератора)
    /// </summary>
    /// <typeparam name="T">Тип варианта</typeparam>
    [Serializable]
    public class LinkedValueValidator<T> : ValueValidator {
        /// <inheritdoc />
        public override ValueValidator Copy() {
            return new LinkedValueValidator<T>();
        }
    }
}
