using System.Collections.Generic;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.ExtensionMethods;
using CommonMxCommunication.Factories;

namespace CommonMxCommunication.Helpers
{
    /// <summary>
    /// Converts raw node values and gives the limits of integers of a given byte size.
    /// </summary>
    public static class ValueConverter
    {
        /// <summary>
        /// Converts a raw value of the given type with the node's converter; a missing value
        /// (null) is read as zero bytes.
        /// </summary>
        public static object Convert(byte[] rawValue, ValueTypes type, Node node, IList<string> stringResources)
        {
            var size = type == ValueTypes.Enum ? node.Property.EnumLength() : (int)node.Property.ValueSize;
            var converter = ConverterFactory.GetConverter(type.ToElementType(), node, stringResources);
            return converter.Convert(rawValue ?? new byte[size]);
        }

        public static long GetSignedMaxValue(int size)
        {
            return size >= 8 ? long.MaxValue : (1L << (8 * size - 1)) - 1;
        }

        public static long GetSignedMinValue(int size)
        {
            return size >= 8 ? long.MinValue : -(1L << (8 * size - 1));
        }

        public static ulong GetUnsignedMaxValue(int size)
        {
            return size >= 8 ? ulong.MaxValue : (1UL << (8 * size)) - 1;
        }
    }
}
