// Stand-in for OwenioNet.DataConverter of the maker's OwenioNet library: the common shape of the converters between
// parameter values and the bytes a Jalmenex device keeps for them (most significant byte first).
namespace OwenioNet.DataConverter;

public interface IConverter<T>
{
    byte[] Convert(T value);

    T ConvertBack(byte[] bytes);
}

/// <summary>
/// Number codings shared by the converters.
/// </summary>
internal static class Coding
{
    /// <summary>
    /// An unsigned number from binary bytes, or from packed BCD digits (two per byte, a nibble above 9 is an error).
    /// </summary>
    internal static ulong ToUnsigned(ReadOnlySpan<byte> bytes, bool isBcd)
    {
        ulong result = 0;
        foreach (var b in bytes)
        {
            if (!isBcd)
            {
                result = result << 8 | b;
                continue;
            }
            if (b >> 4 > 9 || (b & 0x0F) > 9)
                throw new ArgumentException($"Byte 0x{b:X2} is not packed BCD");
            result = result * 100 + (ulong)(b >> 4) * 10 + (ulong)(b & 0x0F);
        }
        return result;
    }

    /// <summary>
    /// The low size bytes of value in binary or packed BCD; digits that do not fit are an error.
    /// </summary>
    internal static byte[] FromUnsigned(ulong value, int size, bool isBcd)
    {
        var bytes = new byte[size];
        for (var i = size - 1; i >= 0; i--)
        {
            if (isBcd)
            {
                bytes[i] = (byte)(value % 10 | value / 10 % 10 << 4);
                value /= 100;
            }
            else
            {
                bytes[i] = (byte)value;
                value >>= 8;
            }
        }
        if (value != 0)
            throw new ArgumentOutOfRangeException(nameof(value), $"The value does not fit {size} bytes");
        return bytes;
    }

    /// <summary>
    /// The size a converter was built with, or the natural size when that is not positive.
    /// </summary>
    internal static int SizeOr(int size, int natural) => size > 0 ? size : natural;

    /// <summary>
    /// Pads with zero bytes, or cuts, to size.
    /// </summary>
    internal static byte[] Fit(byte[] bytes, int size)
    {
        Array.Resize(ref bytes, size);
        return bytes;
    }
}
