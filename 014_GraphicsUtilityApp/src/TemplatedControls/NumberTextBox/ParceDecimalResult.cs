/*
 * Holds the outcome of one parse: an unsigned magnitude, sign and state flags, and a fallback used
 * whenever no number was parsed. GetDecimal applies the sign to give the numeric value. GetString
 * rebuilds the display text with a separator chosen by the caller. SetValue must receive the
 * magnitude without a minus, since the sign is kept separately in IsNegative.
 */
using System;
using System.Globalization;

namespace GraphicsUtility.App.TemplatedControls.NumberTextBox
{
    public class ParceDecimalResult
    {
        private const string _separator = ",";
        public string InputSeparator { get; set; } = string.Empty;

        public ParceDecimalResult(decimal defaultValue = 0)
        {
            DefaultValue = defaultValue;
        }

        public bool IsNegative { get; set; }
        public bool IsOnlyMinus { get; set; }
        public bool IsTrailingSeparator { get; set; }
        /// <summary>
        /// Null means no number was parsed; GetDecimal then returns DefaultValue and GetString
        /// returns an empty string.
        /// </summary>
        private decimal? Value { get; set; }
        private decimal DefaultValue { get; set; }

        public bool IsEmpty()
        {
            if (IsOnlyMinus) return false;

            return Value == null;
        }

        public string GetString(string separator)
        {
            if (IsEmpty()) return string.Empty;
            if (IsOnlyMinus) return "-";

            if (Value == null)
            {
                return string.Empty;
            }

            var newValueStr = Value?.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
            // With a trailing separator, the separator is appended to the number, so 12 is shown
            // as "12,".
            if (IsTrailingSeparator)
            {
                newValueStr = $"{Value}{separator}";
            }

            // A zero value keeps the minus, so typing -0 displays -0.
            if (IsNegative)
            {
                newValueStr = "-" + newValueStr;
            }

            // Both comma and dot are mapped to the requested separator, so the culture that
            // formatted the number doesn't change the output.
            newValueStr = newValueStr.Replace(_separator, separator);
            newValueStr = newValueStr.Replace(".", separator);
            return newValueStr;
        }

        public void SetValue(string value)
        {
            // When a separator was typed, the text was rebuilt with a comma, so it is parsed with
            // a comma as decimal separator. Without one it holds only digits, so the current
            // culture doesn't matter.
            if (!string.IsNullOrWhiteSpace((InputSeparator)))
            {
                Value = Convert.ToDecimal(
                                value,
                                new NumberFormatInfo { NumberDecimalSeparator = _separator });
            }
            else
            {
                Value = Convert.ToDecimal(
                                value);
            }
        }

        public decimal GetDecimal()
        {
            if (IsEmpty()) return DefaultValue;

            if (Value == null)
            {
                return DefaultValue;
            }

            if (IsOnlyMinus) return DefaultValue;

            var numToReturn = (decimal)Value!;
            // Example: magnitude 3.5 with IsNegative gives -3.5.
            if (IsNegative)
            {
                numToReturn = 0 - numToReturn;
            }

            return numToReturn;
        }
    }
}
