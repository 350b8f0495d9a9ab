/*
 * Converts little-endian byte arrays to integers: ToUlong ORs each byte into place, while ToLong
 * sign-extends the first dataLength bytes to eight and reads them as a 64-bit value.
 */
using System.Numerics;

namespace GraphicsUtility.Common;

public static class ByteExtensions
{
    public static ulong ToUlong(this byte[] bytes)
    {
        int n = 0;
        ulong value = 0;
        foreach (byte b in bytes)
        {
            ulong x = b;
            // Byte i lands at bit 8*i, so {0x34, 0x12} gives 0x1234.
            value |= x << n;
            n += 8;
        }

        return value;
    }

    public static long ToLong(this byte[] rawValue, int dataLength)
    {
        var sign = rawValue.Take(dataLength).Last() & 0x80;
        var result = new byte[8];

        // A set high bit in the last used byte means negative: {0xFE} with length 1 fills bytes
        // 1..7 with 0xFF and yields -2.
        if (sign == 0x80)
        {
            for (var cnt = 7; cnt >= dataLength; cnt--)
            {
                result[cnt] = 0xFF;
            }
        }

        for (var cnt = 0; cnt < dataLength; cnt++)
        {
            result[cnt] = rawValue[cnt];
        }

        var value = BitConverter.ToInt64(result, 0);

        return value;
    }
}
