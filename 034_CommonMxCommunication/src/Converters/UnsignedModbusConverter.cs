/*
 * Reads and writes unsigned integers of DataLength bytes, least significant byte first.
 * TimeConverter reuses its protected helpers.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace CommonMxCommunication.Converters
{
    [DataContract]
    public class UnsignedModbusConverter : BaseSimpleTypeConverter
    {
        [DataMember]
        protected readonly int DataLength;

        public UnsignedModbusConverter(int dataLength)
        {
            DataLength = dataLength;
        }

        protected ulong ConvertUnsigned(byte[] rawValue)
        {
            var rshift = 0;
            ulong result = 0;
            // Takes every byte of rawValue regardless of DataLength, each one shifted 8 bits
            // further left, so {0x34, 0x12} gives 0x1234 = 4660.
            foreach (var t in rawValue)
            {
                ulong i = t;
                result |= i << rshift;
                rshift += 8;
            }
            return result;
        }

        public override object Convert(byte[] rawValue)
        {
            return ConvertUnsigned(rawValue);
        }

        protected byte[] ConvertBackUnsigned(ulong value)
        {
            // Keeps the first DataLength bytes of BitConverter's output, so a value too large for
            // DataLength bytes loses its upper bytes.
            return BitConverter.GetBytes(value).Take(DataLength).ToArray();
        }

        public override byte[] ConvertBack(object value)
        {
            return ConvertBackUnsigned((ulong) value);
        }

        public override string ValueType => string.Format("{0} {1}", FenleLix.Localization.Properties.Resources.ConfigurationProtocol_UnsignedValueType, DataLength * 8);
    }
}
