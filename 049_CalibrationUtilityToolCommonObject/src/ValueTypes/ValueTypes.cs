using System.Collections.Generic;

namespace CalibrationUtilityTool.CommonObject.ValueTypes
{
    /// <summary>
    /// Число с фиксированной точкой: Value with PointPosition decimal digits.
    /// </summary>
    public struct FixPoint
    {
        public FixPoint(long value, int pointPosition)
        {
            Value = value;
            PointPosition = pointPosition;
        }

        public long Value { get; }

        public int PointPosition { get; }
    }

    /// <summary>
    /// Один вариант перечисления: its title and device value.
    /// </summary>
    public struct Enum
    {
        public Enum(string title, int value)
        {
            Title = title;
            Value = value;
        }

        public string Title { get; }

        public int Value { get; }

        public override string ToString() => Title;
    }

    /// <summary>
    /// Значение перечисления: the possible values and the selected one.
    /// </summary>
    public class EnumValue
    {
        public EnumValue(IReadOnlyList<Enum> elementPossibleValues, Enum selectedValue)
        {
            ElementPossibleValues = elementPossibleValues;
            SelectedValue = selectedValue;
        }

        public IReadOnlyList<Enum> ElementPossibleValues { get; }

        public Enum SelectedValue { get; set; }

        public override string ToString() => SelectedValue.ToString();
    }
}
