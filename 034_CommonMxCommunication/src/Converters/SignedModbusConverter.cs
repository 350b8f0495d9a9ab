/*
 * Reads and writes signed integers of DataLength bytes, sign-extending them to 64 bits.
 * TimeZoneConverter builds on its protected helpers.
 */
using System.Linq;
using System.Runtime.Serialization;

namespace CommonMxCommunication.Converters
{
    [DataContract]
    public class SignedModbusConverter : BaseSimpleTypeConverter
    {
        [DataMember]
        protected readonly int DataLength;

        public SignedModbusConverter(int dataLength)
        {
            DataLength = dataLength;
        }

        protected long ConvertSigned(byte[] rawValue)
        {
            // The sign comes from the top bit of byte DataLength-1. When it is set, bytes
            // DataLength to 7 are filled with 0xFF, so DataLength 2 with {0xFE, 0xFF} gives -2 on
            // a little-endian machine.
            var isMinus = (rawValue.Take(DataLength).Last() & 0x80) == 0x80;
            var alignedBytesArray = new byte[8];
            if (isMinus)
            {
                for (var i = 7; i >= DataLength; i--)
                {
                    alignedBytesArray[i] = 0xff;
                }
            }
            for (var i = 0; i < DataLength; i++)
            {
                alignedBytesArray[i] = rawValue[i];
            }

            return System.BitConverter.ToInt64(alignedBytesArray, 0);
        }

        public override object Convert(byte[] rawValue)
        {
            return ConvertSigned(rawValue);
        }

        protected byte[] ConvertBackSigned(long value)
        {
            // Keeps the first DataLength bytes of BitConverter's output, so -2 becomes {0xFE,
            // 0xFF} for DataLength 2.
            return System.BitConverter.GetBytes(value).Take(DataLength).ToArray();
        }

        public override byte[] ConvertBack(object value)
        {
            // Unboxing requires a boxed long; any other numeric type throws InvalidCastException.
            return ConvertBackSigned((long)value);
        }

        public override string ValueType => string.Format("{0} {1}", FenleLix.Localization.Properties.Resources.ConfigurationProtocol_SignedValueType, DataLength*8);
    }
}
