/*
 * Stores a time zone as its signed base UTC offset in minutes.
 */
using System;
using System.Runtime.Serialization;
using System.Linq;

namespace CommonMxCommunication.Converters
{
    [DataContract]
    public class TimeZoneConverter : SignedModbusConverter {
    
        /// <summary>
        /// Конструктор класса TimeZoneConverter
        /// </summary>
        /// <param name="dataLength">Количество байт, выделенных на хранения данных</param>
        public TimeZoneConverter(int dataLength) : base(dataLength) {}
        
        public override object Convert(byte[] rawValue) {

            var minutes = ConvertSigned(rawValue);
            // Returns the first system zone whose base offset equals the stored minutes; 180, for
            // example, matches a zone at +03:00. The result depends on the order in which the
            // system lists its zones, and when nothing matches the result is UTC.
            return TimeZoneInfo.GetSystemTimeZones().FirstOrDefault(tz => tz.BaseUtcOffset == TimeSpan.FromMinutes(minutes)) ?? TimeZoneInfo.Utc;
            
        }

        public override byte[] ConvertBack(object value) {

            var minutes = System.Convert.ToInt64(((TimeZoneInfo)value).BaseUtcOffset.TotalMinutes);
            return ConvertBackSigned(minutes);
        }
    }
}
