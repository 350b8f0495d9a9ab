/*
 * Pairs a four-bit locale modifier with the code page used to decode device text and a short
 * language name. The string converter matches on Modificator.
 */
namespace GraphicsUtility.Autodetect.Models;

internal class AsciiModificator
{
    internal AsciiModificator(int modificator,
                              int tableCode,
                              string name)
    {
        TableCode = tableCode;
        Modificator = modificator;
        Name = name;
    }

    public string Name { get; }
    internal int TableCode { get; }
    internal int Modificator { get; }
}
