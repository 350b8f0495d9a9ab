/*
 * Derives sizes for enum-typed node properties and throws ArgumentException for any other value
 * type.
 */
using CommonMxCommunication.DeviceStructs;

namespace CommonMxCommunication.ExtensionMethods
{
    using System;

    public static class NodePropertyExtensions
	{
	    public static long EnumSize(this NodeProperty property)
	    {
	        if (property.ValueType != ValueTypes.Enum)
	            throw new ArgumentException($"{typeof(NodeProperty)} of {property.ValueType} in {nameof(EnumSize)}");
            // Counts the values that ValueSize bits can hold; a ValueSize of 3 gives 2^3 = 8.
            return (long) Math.Pow(2, property.ValueSize);
	    }

        public static int EnumLength(this NodeProperty property)
        {
            if (property.ValueType != ValueTypes.Enum)
                throw new ArgumentException($"{typeof(NodeProperty)} of {property.ValueType} in {nameof(EnumSize)}");
            // Rounds bits up to whole bytes; a ValueSize of 9 gives (9+7)/8 = 2.
            return (int)(property.ValueSize + 7) / 8;
        }

    }
}
