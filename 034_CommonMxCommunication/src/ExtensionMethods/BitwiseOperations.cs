using System;

namespace CommonMxCommunication.ExtensionMethods
{
    public static class BitwiseOperations
    {

        /// <summary>
        /// Keep only the N lowest bits of the given value
        /// </summary>
        public static byte GetLowestNbits(this byte value, int numberOfBits)
        {
            if(numberOfBits > 8)
                throw new ArgumentOutOfRangeException();
            // A numberOfBits of 3 gives mask 0b111. Negative counts are not rejected.
            return (byte) (value & ((1 << numberOfBits) - 1));
        }

        /// <summary>
        /// Create a number with bits inside <paramref name="lowest"/> and <paramref name="highest"/> set from given <paramref name="value"/>
        /// </summary>
        public static int ValueFromRange(this byte value, byte lowest, byte highest)
        {
            // The range is half-open: lowest is included and highest is not. For example, lowest=2
            // and highest=5 keeps bits 2 to 4, and mask 0x1C is ANDed with value.
            if(lowest > 8 || highest > 8 || lowest >= highest)
                throw new ArgumentOutOfRangeException();
            var result = 0;
            for (var i = lowest; i < highest; i++)
            {
                result |= 1 << i ;
            }
            return result & value;
        }

        /// <summary>
        /// Create a number with bits inside <paramref name="lowest"/> and <paramref name="highest"/> set from given <paramref name="value"/>
        /// </summary>
        public static int ValueFromRange(this int value, byte lowest, byte highest)
        {
            if (lowest > 32 || highest > 32 || lowest >= highest)
                throw new ArgumentOutOfRangeException();
            var result = 0;
            for (var i = lowest; i < highest; i++)
            {
                result |= 1 << i;
            }
            return result & value;
        }

        /// <summary>
        /// Create a number with bits inside <paramref name="lowest"/> and <paramref name="highest"/> set from given <paramref name="value"/>
        /// </summary>
        public static int ValueFromRange(this Int16 value, byte lowest, byte highest)
        {
            // A negative Int16 value is sign-extended before the AND, so its high bits can appear
            // only if the range reaches bit 15.
            if (lowest > 16 || highest > 16 || lowest >= highest)
                throw new ArgumentOutOfRangeException();
            var result = 0;
            for (int i = lowest; i < highest; i++)
            {
                result |= 1 << i;
            }
            return result & value;
        }
    }
}
