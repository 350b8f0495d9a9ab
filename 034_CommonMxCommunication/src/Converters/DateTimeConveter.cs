/*
 * Converts between an unsigned count of seconds since the protocol base date and a full DateTime,
 * keeping the time of day.
 */
using FenleLix.Localization.Properties;
using System;
using System.Runtime.Serialization;
using CommonMxCommunication.Helpers;

namespace CommonMxCommunication.Converters
{
    [DataContract]
    public class DateTimeConveter : UnsignedModbusConverter
    {
        public DateTimeConveter(int dataLength) : base(dataLength)
        {
        }

        public override object Convert(byte[] rawValue)
        {
            var secondsFromBase = ConvertUnsigned(rawValue);

            return ProtocolDefaultValues.BaseProtocolDate.AddSeconds(secondsFromBase);
        }

        public override byte[] ConvertBack(object value)
        {
            var dateValue = (DateTime)value;

            // Fractional seconds are dropped by the ulong cast, so a time 10.7 seconds after the
            // base date is written as 10.
            var secondsFromBase =
                (ulong)dateValue.Subtract(ProtocolDefaultValues.BaseProtocolDate).TotalSeconds;

            return ConvertBackUnsigned(secondsFromBase);
        }

        /// <summary>
        /// Reports the localized type name with the bit width, for example 32 for a four-byte
        /// value.
        /// </summary>
        public override string ValueType
        {
            get
            {
                return string.Format("{0} {1}", Resources.ConfigurationProtocol_DateTimeValueType, DataLength * 8);
            }
        }
    }
}
