namespace CommonFileConfigurationCommunication.Helpers
{
    /// <summary>
    /// Limits of an integer that takes the given number of bytes (the register data length); 8
    /// bytes or more give the long/ulong limits.
    /// </summary>
    internal static class IntegersLimitValues
    {
        internal static long GetSignedMinValue(int length)
        {
            return length >= 8 ? long.MinValue : -(1L << (8 * length - 1));
        }

        internal static long GetSignedMaxValue(int length)
        {
            return length >= 8 ? long.MaxValue : (1L << (8 * length - 1)) - 1;
        }

        internal static ulong GetUnsignedMaxValue(int length)
        {
            return length >= 8 ? ulong.MaxValue : (1UL << (8 * length)) - 1;
        }
    }
}
