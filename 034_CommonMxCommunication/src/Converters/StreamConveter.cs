/*
 * One-way converter that shows raw bytes as hyphen-separated hex pairs, so {0x0A, 0xFF} becomes
 * "0A-FF"; ConvertBack always throws NotSupportedException.
 */
using System;
using System.Runtime.Serialization;
using BitConverter = System.BitConverter;

namespace CommonMxCommunication.Converters
{
    [DataContract]
    public class StreamConveter : BaseSimpleTypeConverter
    {
        public override object Convert(byte[] rawValue)
        {
            return BitConverter.ToString(rawValue);
        }

        public override byte[] ConvertBack(object value)
        {
            throw new NotSupportedException();
        }

        public override string ValueType => string.Empty;
    }
}
