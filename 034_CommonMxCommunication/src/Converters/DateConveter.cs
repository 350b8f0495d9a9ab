/*
 * Converts an unsigned count of seconds since the protocol base date into a date with the time of
 * day dropped, and converts a date back into that unsigned encoding, DataLength bytes wide.
 */
using FenleLix.Localization.Properties;
using System;
using System.Runtime.Serialization;
using CommonMxCommunication.Helpers;

namespace CommonMxCommunication.Converters
{
    [DataContract]
    public class DateConveter : UnsignedModbusConverter
    {
        public DateConveter(int dataLength) : base(dataLength)
        {
        }

        public override object Convert(byte[] rawValue)
        {
            var secondsFromBase = ConvertUnsigned(rawValue);

            var ret = ProtocolDefaultValues.BaseProtocolDate.AddSeconds(secondsFromBase);

            // Truncates to midnight, so a reading of base date plus 90000 seconds yields base date
            // plus one day, with the extra hour dropped.
            ret = ret.Date;

            return ret;
        }

        public override byte[] ConvertBack(object value)
        {
            var dateValue = (DateTime)value;

            var secondsFromBase =
                (ulong)dateValue.Subtract(ProtocolDefaultValues.BaseProtocolDate).TotalSeconds;

            return ConvertBackUnsigned(secondsFromBase);
        }

        public override string ValueType
        {
            get
            {
                return string.Format("{0} {1}", Resources.ConfigurationProtocol_DateValueType, DataLength * 8);
            }
        }
    }
}
