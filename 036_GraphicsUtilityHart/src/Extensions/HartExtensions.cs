/*
 * Small helpers for reversing byte order and for removing sets of characters from strings.
 */
namespace GraphicsUtility.Hart.Extensions;

/// <summary>
/// Represents set of extension for working with hart.
/// </summary>
internal static class HartExtensions
{
    /// <summary>
    /// Reverses byte array.
    /// </summary>
    /// <param name="value">Targer byte array.</param>
    /// <returns>Reversed byte array.</returns>
    public static byte[] Reverse(this byte[] value)
    {
        var reversedValue = new byte[value.Length];

        for (var i = 0; i < reversedValue.Length; i++)
        {
            // Element i lands at Length-1-i, so {1,2,3} becomes {3,2,1}. The input array is left
            // unchanged.
            reversedValue[reversedValue.Length - i - 1] = value[i];
        }

        return reversedValue;
    }

    public static string ReplaceAll(this string s, char[] separators, string newVal)
    {
        // Empty pieces are dropped, so leading, trailing and repeated separators vanish rather
        // than each becoming newVal. For example, ",a,,b" with "-" gives "a-b".
        var substrings = s.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        return string.Join(newVal, substrings);
    }
}
