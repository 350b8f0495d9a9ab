/*
 * Two byte helpers: one copies a raw buffer into a struct through marshalling, the other parses a
 * hex string into bytes.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace CommonMxCommunication.Helpers
{
    public static class ArraysHelpers
    {
        public static T ByteArrayToStructure<T>(byte[] bytes) where T : struct
        {
            // The array is pinned so its address stays fixed while Marshal copies from it. It must
            // hold at least Marshal.SizeOf(T) bytes.
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            var stuff = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            handle.Free();
            return stuff;
        }

        public static byte[] StringToByteArray(this string hex)
        {
            // Two hex digits are read at each even offset, so "0A1F" gives {0x0A, 0x1F}. An odd
            // length makes the last Substring throw, and non-hex text throws FormatException.
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x%2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }
    }
}
