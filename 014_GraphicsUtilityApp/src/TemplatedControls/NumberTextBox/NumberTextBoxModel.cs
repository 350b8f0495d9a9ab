/*
 * Parses the raw text of a number box into a decimal and a display string, and checks the result
 * against a minimum and a maximum. Empty input, a lone minus or an out-of-range number falls back
 * to the value the model was created with. Parsing accepts a comma or a dot as the decimal
 * separator and strips other characters. It caps whole-number digits at the maximum's length and
 * fractional digits at seven, and always displays a comma. One instance serves one editing
 * session: create it with the starting text, then call Input on each edit and read the value,
 * display string and error.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace GraphicsUtility.App.TemplatedControls.NumberTextBox
{
    public class NumberTextBoxModel
    {
        /// <summary>
        /// Display separator; GetDisplayValue always uses it, whatever the user typed.
        /// </summary>
        private const string _separator = ",";

        /// <summary>
        /// Fallback parsed from the constructor text; it stays fixed for the life of the instance.
        /// </summary>
        private readonly decimal _origValue;
        private decimal _value;
        private string _displayValue;
        private string _inputSeparator = string.Empty;
        private string _error = string.Empty;

        public NumberTextBoxModel(
            string origValue,
            decimal maxValue,
            decimal minValue)
        {
            // The limits are set before parsing, because the parser reads them to decide whether a
            // minus is allowed and how many whole-number digits to keep.
            _maxVal = maxValue;
            _minVal = minValue;
            var parsed = ParseDecimalWithDifferentSeparators(origValue);
            // _origValue is still zero while the constructor parses, so unparseable starting text
            // yields 0.
            _origValue = parsed.GetDecimal();
            _value = _origValue;
            _displayValue = parsed.GetString(_separator);
        }

        private decimal _maxVal { get; set; }
        private decimal _minVal { get; set; }

        public static string GetSeparator() => _separator;
        public string GetInputSeparator() => _inputSeparator;

        public void Input(string inputString)
        {
            var parsed = ParseDecimalWithDifferentSeparators(inputString);
            _inputSeparator = parsed.InputSeparator;

            // A lone minus or empty text keeps the fallback value but still displays "-" or
            // nothing, so the user can go on typing.
            if (parsed.IsOnlyMinus) _value = _origValue;
            else if (parsed.IsEmpty()) _value = _origValue;
            else _value = parsed.GetDecimal();

            Validate();
            // An out-of-range number also reverts the value. The display still shows what was
            // typed, and the error stays set for the caller; for example, with maximum 100, typing
            // 250 shows 250 while the value stays at the fallback.
            if (!IsValid()) _value = _origValue;
            _displayValue = parsed.GetString(_separator);
        }

        /// <summary>
        /// If both limits fail, which happens only when the minimum is above the maximum, the
        /// minimum's message wins because it is assigned last.
        /// </summary>
        private bool Validate()
        {
            string errorMessage = string.Empty;
            if (_value > _maxVal)
            {
                errorMessage = $"{Localization.Controls.Max} {_maxVal}";
            }

            if (_value < _minVal)
            {
                errorMessage = $"{Localization.Controls.Min} {_minVal}";
            }

            _error = errorMessage;
            return IsValid();
        }

        public string GetError() => _error;
        public bool IsValid() => string.IsNullOrWhiteSpace(_error);

        public decimal GetValue()
        {
            return _value;
        }

        public string GetDisplayValue()
        {
            return _displayValue;
        }

        /// <summary>
        /// Character count of the maximum in invariant text. For the default 100000000 that is 9,
        /// so at most nine whole-number digits are kept when no separator is typed.
        /// </summary>
        private int GetMaxValueLength()
        {
            var len = _maxVal.ToString(CultureInfo.InvariantCulture).Length;
            return len;
        }

        /// <summary>
        /// precision is the maximum number of fractional digits kept; extra digits are cut off, not
        /// rounded.
        /// </summary>
        private ParceDecimalResult ParseDecimalWithDifferentSeparators(string value, int precision = 7)
        {
            // Every early return leaves the value unset, which GetDecimal answers with _origValue
            // and GetString with an empty display.
            var res = new ParceDecimalResult(_origValue);
            var inputSeparator = "";
            var isNegative = value?.StartsWith("-") ?? false;
            // A minus is kept only if one of the limits is negative; otherwise a leading minus is
            // dropped.
            var canNegative = (_minVal < 0 || _maxVal < 0);

            res.IsNegative = isNegative;

            if (string.IsNullOrWhiteSpace(value)) return res;

            if (value.StartsWith("-") && !canNegative)
            {
                res.IsNegative = false;
                value = value.TrimStart('-');
            }

            if (value.TrimStart('-').Length == 0)
            {
                if (!canNegative) return res;
                res.IsOnlyMinus = true;
                return res;
            }

            // A comma takes priority over a dot. With 1.234,5 the dot is removed along with every
            // other non-digit, giving 1234,5. The minus is removed here too; its sign is already
            // recorded in IsNegative.
            if (value.Contains(','))
            {
                inputSeparator = ",";
                value = Regex.Replace(value, @"[^\d,]", string.Empty);
            }
            else if (value.Contains('.'))
            {
                inputSeparator = ".";
                value = Regex.Replace(value, @"[^\d.]", string.Empty);
            }

            res.InputSeparator = inputSeparator;

            // Text that is only a single separator, such as ",", yields an empty result.
            var isTrailingSeparator = value.Contains(inputSeparator) &&
                                      !string.IsNullOrWhiteSpace(inputSeparator) &&
                                      value.Trim().Length == 1;

            if (isTrailingSeparator) return res;

            var onlySeparator = string.IsNullOrWhiteSpace(value.Replace(".", "").Replace(",", "").Trim());
            if (onlySeparator) return res;

            string newValueAsString;
            var noSeparator = string.IsNullOrWhiteSpace(inputSeparator);
            if (noSeparator)
            {
                // With no separator, all non-digits are dropped and the digits are cut to the
                // maximum's length. With the default maximum, 1234567890 becomes 123456789. The
                // Int64 conversion then drops leading zeros, so 007 becomes 7.
                newValueAsString = Regex.Replace(value, @"\D+", string.Empty);
                if (string.IsNullOrWhiteSpace(newValueAsString)) return res;

                var maxValueLength = GetMaxValueLength();
                if (newValueAsString.Length > maxValueLength)
                {
                    newValueAsString = newValueAsString.Substring(0, maxValueLength);
                }

                var newValue = Convert.ToInt64(newValueAsString).ToString();
                res.SetValue(newValue);
                return res;
            }

            // Split keeps empty parts, and only the first two parts are read. So 1,2,3 parses as
            // 1,2, and anything after a second separator is ignored.
            var splitted = value.Split(
                inputSeparator,
                StringSplitOptions.None);
            var maxWholeLength = GetMaxValueLength();
            if (splitted[0].Length > maxWholeLength)
            {
                splitted[0] = splitted[0].Substring(0, maxWholeLength);
            }
            // Examples: ",5" gets whole part 0 and becomes 0,5, and 1,123456789 is cut to
            // 1,1234567.
            if (splitted[1].Length > 0)
            {
                var num = splitted[1];
                if (splitted[1].Length > precision)
                {
                    num = splitted[1].Substring(0, precision);
                }

                var wholeNumber = !string.IsNullOrWhiteSpace(splitted[0])
                    ? Convert.ToInt64(splitted[0]).ToString()
                    : 0.ToString();

                newValueAsString = $"{wholeNumber}{",".ToString()}{num}";
                res.SetValue(newValueAsString);
            }
            else
            {
                // Text ending in the separator, such as "12,", stores 12 and sets
                // IsTrailingSeparator, so the display keeps the comma while the user types the
                // fraction.
                var newPart = Convert.ToInt64(splitted[0]).ToString();

                newValueAsString = $"{newPart}{",".ToString()}";
                res.SetValue(newPart);

                res.IsTrailingSeparator = true;
            }

            return res;
        }
    }
}
