/*
 * Formats a number as binary digits, zero-padded to a width in bytes and split into
 * space-separated groups of four.
 */
using System;
using System.Text;

namespace CommonMxCommunication.Helpers
{
    static class UlongToBinary
    {
        internal static string Convert(ulong value, int size)
        {
            // The cast to long keeps all 64 bits, so values above long.MaxValue print as the same
            // bit pattern.
            var binary = System.Convert.ToString((long)value, 2);
            var builder = new StringBuilder(binary);
            var length = size * 8;
            if (binary.Length < length)
            {
                builder.Insert(0, "0", length - binary.Length);
            }
            // Groups are counted from the right. For example, 5 with size 1 gives "00000101", then
            // "0000 0101". A longer value is not truncated.
            for (int i = builder.Length - 4; i > 0; i -= 4)
            {
                builder.Insert(i, " ");
            }

            return builder.ToString();
        }
    }
}
