/*
 * Stores a TimeSpan as an unsigned count of whole seconds, using the helpers of
 * UnsignedModbusConverter.
 */
using System;
using System.Runtime.Serialization;
using FenleLix.Localization.Properties;

namespace CommonMxCommunication.Converters
{
    [DataContract]
    public class TimeConverter : UnsignedModbusConverter
    {
        public TimeConverter(int dataLength) : base(dataLength) {}

        public override object Convert(byte[] rawValue)
        {
            return TimeSpan.FromSeconds(ConvertUnsigned(rawValue));
        }

        public override byte[] ConvertBack(object value)
        {
            var time = (TimeSpan)value;
            // The cast drops fractional seconds, so 90.7 seconds is written as 90 and read back as
            // 00:01:30.
            var seconds = (ulong)time.TotalSeconds;
            return ConvertBackUnsigned(seconds);
        }

        public override string ValueType => string.Format("{0} {1}", Resources.ConfigurationProtocol_TimeValueType, DataLength * 8);
    }
}
