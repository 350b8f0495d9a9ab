/*
 * Decodes the raw bytes of a text parameter with a code page chosen from the device locales in the
 * parameter's string converter data. Convert reduces the locale set to one main locale, maps that
 * locale to a code page through the AsciiModificator table, and decodes the bytes. It then strips
 * every control character except line feed. A parameter without string converter data makes
 * Convert throw.
 */
using System.Diagnostics;
using GraphicsUtility.Autodetect.Exceptions;
using GraphicsUtility.Autodetect.Models;
using GraphicsUtility.Autodetect.Models.ConverterData;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Services.Extensions;

namespace GraphicsUtility.Autodetect.Services.Converters;

[DebuggerDisplay("{GetType().Name} (для {SupportedParameterType})")]
public class AutodetectStringConverter : AutodetectConverterBase
{
    public AutodetectStringConverter() : base(ElementType.String)
    {
    }

    public override StringParameterValue Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        var typedParameter = GetTypedParameter(parameterModel);
        
        var converterData = GetTypedConverterData(typedParameter);

        var mainDevLocale = GetMainDevLocale(converterData.Locales);

        var tableCode = GetTableCodeByLocale(mainDevLocale);

        // On .NET 8, GetEncoding supports code page 1251 only after CodePagesEncodingProvider has
        // been registered, and throws otherwise. Code page 28591 is built in.
        string string1251 = System.Text.Encoding.GetEncoding(tableCode).GetString(rawValue.ToArray());
        return new StringParameterValue(ReplaceInvalidCharacters(string1251));
    }

    /// <summary>
    /// Splits on the characters 0x00 to 0x1F except 0x0A, drops the empty pieces and joins the
    /// rest, so those characters vanish and line feeds stay. For example, "AB\0\0" becomes "AB" and
    /// "A\tB" becomes "AB".
    /// </summary>
    private string ReplaceInvalidCharacters(string source)
    {
        var charsToRemove = new List<char>();
        for (int i = 0x00; i < 0x20; i++)
        {
            if (i != 0x0a)
            {
                charsToRemove.Add((char)i);
            }
        }

        var splittedSource = source.Split(charsToRemove.ToArray(), StringSplitOptions.RemoveEmptyEntries);
        
        var sourceString =String.Join(string.Empty, splittedSource);
        return sourceString;
    }

    /// <summary>
    /// An empty set gives locale 1, and a single locale gives itself. With several locales, the
    /// first one not equal to 1 wins, or the first one if all are 1.
    /// </summary>
    private int GetMainDevLocale(HashSet<int> locales)
    {
        var defaultLocale = 0b0001;

        if (!locales.Any())
        {
            return defaultLocale;
        }

        // Only the low four bits of each locale count. For example, {0x21, 0x13} becomes 1 and 3,
        // so 3 is chosen. "First" follows the HashSet's enumeration order.
        List<int> locs = locales.Select(l => l & 0b1111).ToList();

        if (locs.Count == 1)
        {
            return locs.First();
        }

        int? mainLocale = locs.FirstOrDefault();

        if (locs.Any(cl => cl != 0b0001))
        {
            mainLocale = locs.FirstOrDefault(cl => cl != 0b0001);
        }

        return mainLocale ?? defaultLocale;
    }

    /// <summary>
    /// A locale missing from the table, such as 0 or 5, falls back to code page 1251.
    /// </summary>
    private int GetTableCodeByLocale(int locale)
    {
        var defaultCode = 1251;
        AsciiModificator lam = langAsciiModificators.FirstOrDefault(x => x.Modificator == locale);
        var code = lam?.TableCode ?? defaultCode;
        return code;
    }

    /// <summary>
    /// Locales 1, 2 and 4 decode with code page 1251, and locale 3 with 28591. The property builds
    /// a new array on every access.
    /// </summary>
    static IEnumerable<AsciiModificator> langAsciiModificators => new[]
                                                                  {
                                                                      new AsciiModificator(0b0001, 1251, "en"),
                                                                      new AsciiModificator(0b0010, 1251, "ru"),
                                                                      new AsciiModificator(0b0011, 28591, "de"),
                                                                      new AsciiModificator(0b0100, 1251, "uk"),
                                                                  };

    /// <summary>
    /// Converter data missing or of another type throws IncorrectAutodetectConverterDataException
    /// for this parameter.
    /// </summary>
    private AutodetectStringConverterData GetTypedConverterData(AutodetectParameterModel parameterModel)
        => parameterModel.AutodetectConverterData as AutodetectStringConverterData ?? throw new IncorrectAutodetectConverterDataException(parameterModel);
}
