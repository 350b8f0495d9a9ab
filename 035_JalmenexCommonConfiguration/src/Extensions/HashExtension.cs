using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Jalmenex.CommonConfiguration.TreeNodes;

namespace Jalmenex.CommonConfiguration.Extensions {
    /// <summary>
    /// Расширения для объектов, хешируемых в конфигураторе
    /// </summary>
    public static class HashExtension {
        /// <summary>
        /// Получение HashCode набора
        /// </summary>
        /// <param name="src">Набор(Например - для хэширования кодов операций узла)</param>
        /// <returns>HashCode</returns>
        public static int CalculateCollectionHash(this ICollection<int> src) {
            // XOR ignores order, and equal codes cancel out: an empty set gives 17, and {3, 3}
            // also gives 17.
            return src.Aggregate<int, int>(17, (total, nextCode) => total ^ nextCode);
        }

        /// <summary>
        /// Хэширует произвольный object(приводит его к string и хэширует)
        /// </summary>
        /// <param name="src">Объект на хэширование</param>
        /// <returns>HashCode</returns>
        public static int CalculateHash(this object src) {
            // The invariant culture makes numbers hash the same under any locale. src must be
            // non-null.
            string res = (src as IFormattable)?.ToString(null, CultureInfo.InvariantCulture) ?? src.ToString();
            // XOR of UTF-16 bytes, so the result is always 0..255. For example, "A" gives bytes
            // 0x41, 0x00, and 17 ^ 65 = 80.
            return Encoding.Unicode.GetBytes(res).Select(b => (int) b).ToList().CalculateCollectionHash();
        }
    }
}
