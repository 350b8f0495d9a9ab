using System;

namespace Jalmenex.Common.Tools.Extensions
{
    public static class StringExtension
    {
        /// <summary>
        /// Убирает из строки все символы separators, ставя newVal между оставшимися кусками
        /// (пустые куски отбрасываются).
        /// </summary>
        public static string ReplaceAll(this string s, char[] separators, string newVal)
        {
            var substrings = s.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            return string.Join(newVal, substrings);
        }
    }
}
