namespace CommonMxCommunication.Helpers
{
    /// <summary>
    /// Table-less reflected CRC-32 (the polynomial given reflected, e.g. 0xEDB88320), with the
    /// result inverted at the end as in the usual CRC-32.
    /// </summary>
    public static class CrcGenerator
    {
        public static uint Compute(uint polynom, uint initialValue, byte[] data)
        {
            var crc = initialValue;
            foreach (var b in data)
            {
                crc ^= b;
                for (var bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ polynom : crc >> 1;
                }
            }

            return ~crc;
        }
    }
}
