using System;
using CalibrationCaseCommon.Properties;

namespace CalibrationCaseCommon.Extensions
{
    public static class Extensions
    {
        /// <summary>
        /// Значащие цифры измеренных значений
        /// </summary>
        public static int ValueSignificantDigits = 6;

        /// <summary>
        /// Значащие цифры калибровочных коэффициентов
        /// </summary>
        public static int CalibValueSignificantDigits = 6;

        /// <summary>
        /// Rounds to the given number of significant digits, e.g. 123.456 to 4 digits gives 123.5.
        /// </summary>
        public static double RoundToSignificantDigits(this double value, int digits)
        {
            if (value == 0 || double.IsNaN(value) || double.IsInfinity(value))
                return value;
            var exponent = (int)Math.Floor(Math.Log10(Math.Abs(value))) + 1;
            // Rounding to decimals gives the double nearest the decimal; scaling back adds binary noise.
            if (digits - exponent >= 0 && digits - exponent <= 15)
                return Math.Round(value, digits - exponent);
            var scale = Math.Pow(10, exponent);
            return scale * Math.Round(value / scale, digits);
        }

        /// <summary>
        /// The string of this key in the module's resources, or null when there is none.
        /// </summary>
        public static string GetResource(this string key)
        {
            return Resources.ResourceManager.GetString(key, Resources.Culture);
        }
    }
}
