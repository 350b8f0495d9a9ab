/*
 * Decodes raw bytes into text through a code-page encoding. It then removes every control
 * character except line feed before wrapping the text as a string parameter value.
 */
using GraphicsUtility.Hart.Extensions;
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Models.Parameters.ParameterValues;
using System.Runtime.Serialization;
using System.Text;

namespace GraphicsUtility.Hart.Converters;

/// <summary>
/// Represents string converter for hart reading.
/// </summary>
[DataContract]
public class StringHartConverter : BaseSimpleTypeConverter
{
    #region Constructor

    /// <summary>
    /// Initializes string type converter instance.
    /// </summary>
    /// <param name="dataLength">Length of data in bytes.</param>
    public StringHartConverter(int dataLength)
    {
        _dataLength = dataLength;
    }

    #endregion Constructor

    public override ParameterValueBase Convert(byte[] rawValue)
    {
        // The code page number comes from _table, 1251 when none is set. GetEncoding throws for a
        // number the runtime does not support.
        var encoding = Encoding.GetEncoding(_table == 0 ? 1251 : _table);
        var converted = encoding.GetString(new ReadOnlySpan<byte>(new ReadOnlySpan<byte>(rawValue).ToArray()));

        // Control characters split the text and are dropped, so "AB\0\0" becomes "AB" and "A\tB"
        // becomes "AB". Line feeds are kept.
        var tmp = converted.ReplaceAll(InvalidCharacters, string.Empty);

        return new StringParameterValue(tmp);
    }

    #region Properties

    /// <inheritdoc/>
    public override string ValueType => $@"String {_dataLength}";

    #endregion Properties

    #region Fields

    /// <summary>
    /// Used only for the type label. Convert decodes the whole array regardless of this value.
    /// </summary>
    [DataMember]
    private readonly int _dataLength;

    [DataMember]
    private readonly int _table;

    private static char[] _invalidCharacters;
    #endregion Fields

    public static char[] InvalidCharacters
    {
        get
        {
            // Built on first access and then cached in a static field that all instances share.
            return _invalidCharacters ??= InitializeInvalidCharacters();
        }
    }

    private static char[] InitializeInvalidCharacters()
    {
        var chars = new List<char>();

        // Codes 0 to 31 except 10, which is line feed, giving 31 characters in all.
        for (var i = 0; i < 32; i++)
        {
            if (i != 10)
            {
                chars.Add((char)i);
            }
        }

        return chars.ToArray();
    }
}
