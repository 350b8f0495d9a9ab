/*
 * Converts IEEE floating-point register bytes to decimal and back, for widths of 2, 3, 4 or 8
 * bytes.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using CommonMxCommunication.DeviceStructs;
using FenleLix.Localization.Properties;

namespace CommonMxCommunication.Converters
{
    [DataContract]
    public class FloatModbusConveter : BaseSimpleTypeConverter
    {
        [DataMember]
        private readonly int _dataLength;

        public FloatModbusConveter(int dataLength)
        {
            _dataLength = dataLength;
        }

        public override object Convert(byte[] rawValue)
        {
            switch (_dataLength)
            {
                // Shorter widths are the high bytes of a single: the raw bytes fill the top
                // positions and the low mantissa bytes are zero.
                case 2:
                    return (decimal)BitConverter.ToSingle(new byte[] { 0, 0, rawValue[0], rawValue[1] }, 0);

                case 3:
                    return (decimal)BitConverter.ToSingle(new byte[] { 0, rawValue[0], rawValue[1], rawValue[2] }, 0);

                case 4:
                    return (decimal)BitConverter.ToSingle(rawValue, 0);

                case 8:
                    return (decimal)BitConverter.ToDouble(rawValue, 0);

                default:
                    throw new ArgumentOutOfRangeException(ValueTypes.Float.ToString());
            }
        }

        public override byte[] ConvertBack(object value)
        {
            // Mirrors Convert: for width 2 the single's four bytes lose their first two, leaving
            // the two that Convert puts back at the top; widths above 4 are written as an
            // eight-byte double.
            return _dataLength < 5 ? BitConverter.GetBytes((float)(decimal)value).Skip(4 - (int)(_dataLength)).ToArray() : BitConverter.GetBytes((double)(decimal)value).ToArray();
        }

        public override string ValueType
        {
            get
            {
                return string.Format("{0} {1}", Resources.ConfigurationProtocol_FloatValueType, _dataLength * 8);
            }
        }
    }
}
