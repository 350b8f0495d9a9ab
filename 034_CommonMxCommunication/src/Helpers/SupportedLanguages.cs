/*
 * Maps two-letter language codes to a pair of numbers, a modificator and a table code, built once
 * in the static constructor and exposed through a read-only view.
 */
using System.Collections.Generic;

namespace CommonMxCommunication.Helpers
{
    static class SupportedLanguages
    {
        static SupportedLanguages()
        {
            // Keys use the default ordinal string comparer, so lookups are case-sensitive. Reading
            // a missing code through the indexer throws KeyNotFoundException.
            LanguageToModificator = new Dictionary<string, ModificatorToAscii>
            {
                { "en", new ModificatorToAscii(129, 850)},
                { "ru", new ModificatorToAscii(130, 1251)},
                { "de", new ModificatorToAscii(131, 850)},
                { "uk", new ModificatorToAscii(132, 1251)}
            };
        }

        public static IReadOnlyDictionary<string, ModificatorToAscii> LanguageToModificator { get; private set; }
    }

    /// <summary>
    /// Both values are set once in the constructor and cannot be changed from outside the class.
    /// </summary>
    class ModificatorToAscii
    {
        public ModificatorToAscii(int modificator, int tableCode)
        {
            TableCode = tableCode;
            Modificator = modificator;
        }

        public int TableCode { get; private set; }

        public int Modificator { get; private set; }
    }
}
