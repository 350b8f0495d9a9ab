using System.Collections.Generic;
using System.Linq;
using Property = CalibrationCaseMx210.Properties.Resources;

namespace CalibrationCaseMx210.Common
{
    /// <summary>
    /// Класс, содержащий справочник типов датчиков опорного спая
    /// </summary>
    public static class SensorTypeCollection
    {
        /// <summary>
        /// Справочник типов датчиков опорного спая
        /// </summary>
        public static Dictionary<int, string> Items { get; } = new[]
        {
             new KeyValuePair<int, string>(5, $"ТХК(L)"),
             new KeyValuePair<int, string>(17, $"ТПР(B)"),
             new KeyValuePair<int, string>(20, $"TНН(N)"),
             new KeyValuePair<int, string>(22, $"ТВР(А-1)"),
             new KeyValuePair<int, string>(23, $"ТВР(А-2)"),
             new KeyValuePair<int, string>(24, $"ТВР(А-3)"),
             new KeyValuePair<int, string>(25, $"TМК(Т)"),
        }.ToDictionary(p => p.Key, p => p.Value);
    }
}
