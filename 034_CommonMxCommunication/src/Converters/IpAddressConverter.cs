/*
 * Converts between raw bytes stored lowest octet first and an IPAddress, reversing the order both
 * ways: raw 1, 0, 168, 192 reads as 192.168.0.1.
 */
using FenleLix.Localization.Properties;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;

namespace CommonMxCommunication.Converters
{
    [DataContract]
    public class IpAddressConverter : BaseSimpleTypeConverter
    {
        public override object Convert(byte[] rawValue)
        {
            return new IPAddress(rawValue.Reverse().ToArray());
        }

        public override byte[] ConvertBack(object value)
        {
            return ((IPAddress)value).GetAddressBytes().Reverse().ToArray();
        }

        public override string ValueType
        {
            get
            {
                // Reported as a 32-bit unsigned type whatever the address family.
                return string.Format("{0} 32", Resources.ConfigurationProtocol_UnsignedValueType);
            }
        }
    }
}
