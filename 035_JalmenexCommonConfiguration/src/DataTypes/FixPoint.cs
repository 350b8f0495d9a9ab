using System;
using System.Xml.Serialization;

namespace Jalmenex.CommonConfiguration.DataTypes
{
    /// <summary>
    /// Тип данных с фиксированной запятой
    /// </summary>
    [Serializable]
    public struct FixPoint {
        /// <summary>
        /// Значение фиксированной запятой
        /// </summary>
        [XmlAttribute] public int Value { get; set; }

        /// <summary>
        /// Положение фиксированной запятой(сколько знаков от запятой включительно должно отображаться в поле для ввода)
        /// </summary>
        [XmlAttribute] public int PointPosition { get; set; }

        /// <summary>
        /// Базовый ctor
        /// </summary>
        /// <param name="value">Значение</param>
        /// <param name="pointPosition">Положение фиксированной запятой</param>
        public FixPoint(int value, int pointPosition) {
            // Neither value nor pointPosition is range-checked.
            Value = value;
            PointPosition = pointPosition;
        }

        /// <inheritdoc />
        public FixPoint(FixPoint value) {
            // Copies both fields. A struct assignment would give the same result.
            Value = value.Value;
            PointPosition = value.PointPosition;
        }

        /// <inheritdoc />
        public override string ToString() {
            // A fixed text, so all FixPoint values look and hash alike through ToString.
            return "FixPoint";
        }
    }
}
