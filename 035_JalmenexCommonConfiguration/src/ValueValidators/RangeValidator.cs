using System;

namespace Jalmenex.CommonConfiguration.ValueValidators {
    /// <summary>
    /// Валидатор диапазона значений [Min..Max]
    /// </summary>
    /// <typeparam name="T">Тип значения</typeparam>
    [Serializable]
    public class RangeValidator<T> : ValueValidator {
        /// <summary>
        /// Минимальное значение
        /// </summary>
        public T Min { get; set; }

        /// <summary>
        /// Максимальное значение
        /// </summary>
        public T Max { get; set; }

        /// <inheritdoc />
        public override ValueValidator Copy() {
            return new RangeValidator<T> {Min = Min, Max = Max};
        }
    }
}
