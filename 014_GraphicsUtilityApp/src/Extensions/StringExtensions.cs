/*
 * String helpers for suffix removal and dot spacing.
 */
namespace GraphicsUtility.App.Extensions;

public static class StringExtensions
{
    public static string TrimEnd(this string source, string value)
    {
        // Only one trailing copy is removed, so "abcabc" with "bc" gives "abca".
        return source.EndsWith(value)
            ? source.Remove(source.LastIndexOf(value, StringComparison.Ordinal))
            : source;
    }
    
    public static string AppendGapToDot(this string source)
    {
        // Every dot gets a space after it, so "1.5" becomes "1. 5".
        source = source.Replace(".", ". ");

        return source;
    }
}
