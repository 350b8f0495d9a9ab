/*
 * Converts between a parameter's raw bytes and the typed value shown to the user. It covers
 * unsigned, signed, fix-point, float, enum, ASCII and IP address parameters. The integer-based
 * converters go through ToUInt64 and FromUInt64 in the base, which read at most eight bytes and
 * write exactly DataLength bytes. The communications call Update on each read. The fix-point and
 * enum converters override it to carry the point position or the possible values over from the
 * previous value; the others just call Convert.
 */
using System;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using Configurer.CommonObjects.ValueTypes;

namespace Jalmenex.Common.ModbusConfigurations.Converters
{
    /// <summary>
    /// Raw values are little-endian byte arrays (lowest byte first), as the register
    /// communications hand them over.
    /// </summary>
    [DataContract]
    public abstract class BaseModbusConverter : IModbusValueConverter
    {
        /// <summary>
        /// Number of raw bytes. FromUInt64 and the string converter pad or cut to it, and the float
        /// converter picks single or double precision by it.
        /// </summary>
        [DataMember] protected readonly int DataLength;

        protected BaseModbusConverter(int dataLength)
        {
            DataLength = dataLength;
        }

        public abstract string ValueType { get; }
        public abstract object Convert(byte[] rawValue);
        public abstract byte[] ConvertBack(object value);

        /// <summary>
        /// Most values do not depend on the previous one.
        /// </summary>
        public virtual object Update(byte[] rawValue, object oldValue)
        {
            return Convert(rawValue);
        }

        protected static ulong ToUInt64(byte[] rawValue)
        {
            // Byte i is shifted left by 8*i bits and ORed in, so bytes 34 12 give 0x1234. Bytes
            // after the eighth are ignored, and an empty array gives 0.
            return rawValue.Take(8).Select((b, i) => (ulong) b << (8 * i)).Aggregate(0UL, (total, next) => total | next);
        }

        protected byte[] FromUInt64(ulong value)
        {
            // GetBytes gives eight bytes in machine order. The zero tail pads lengths above eight,
            // and Take cuts to DataLength, so 0x1234 with length 1 keeps only 0x34.
            return BitConverter.GetBytes(value).Concat(new byte[8]).Take(DataLength).ToArray();
        }
    }

    [DataContract]
    public class UnsignedModbusConverter : BaseModbusConverter
    {
        public UnsignedModbusConverter(int dataLength) : base(dataLength) { }

        public override string ValueType => "Unsigned";

        public override object Convert(byte[] rawValue) => ToUInt64(rawValue);

        public override byte[] ConvertBack(object value) => FromUInt64(System.Convert.ToUInt64(value));
    }

    [DataContract]
    public class SignedModbusConverter : BaseModbusConverter
    {
        public SignedModbusConverter(int dataLength) : base(dataLength) { }

        public override string ValueType => "Signed";

        /// <summary>
        /// Sign-extends from the data length, so 0xFFFF in one register reads as -1.
        /// </summary>
        public override object Convert(byte[] rawValue)
        {
            // The sign width comes from the raw array's length, capped at 64 bits: two bytes give
            // 16.
            var bits = Math.Min(rawValue.Length, 8) * 8;
            var value = ToUInt64(rawValue);
            // Shifting left, then arithmetic-right on a long, copies the top bit down. With 16
            // bits, 0x8000 becomes -32768 and 0x7FFF stays 32767.
            return bits >= 64 ? (long) value : (long) (value << (64 - bits)) >> (64 - bits);
        }

        /// <summary>
        /// Negative numbers keep their two's-complement bits through the ulong cast and are then
        /// cut to DataLength, so -1 with length 2 gives FF FF.
        /// </summary>
        public override byte[] ConvertBack(object value) => FromUInt64((ulong) System.Convert.ToInt64(value));
    }

    /// <summary>
    /// The register holds the mantissa; the point position is kept from the previous value.
    /// </summary>
    [DataContract]
    public class FixPointModbusConverter : SignedModbusConverter
    {
        public FixPointModbusConverter(int dataLength) : base(dataLength) { }

        public override string ValueType => "FixPoint";

        /// <summary>
        /// Without a previous value the point position is zero.
        /// </summary>
        public override object Convert(byte[] rawValue) => new FixPoint((long) base.Convert(rawValue), 0);

        public override object Update(byte[] rawValue, object oldValue)
        {
            // Any old value that is not a FixPoint, null included, falls back to point position
            // zero.
            var pointPosition = oldValue is FixPoint old ? old.PointPosition : 0;
            return new FixPoint((long) base.Convert(rawValue), pointPosition);
        }

        /// <summary>
        /// Only the mantissa goes into the bytes; the point position is not written.
        /// </summary>
        public override byte[] ConvertBack(object value) => base.ConvertBack(((FixPoint) value).Value);
    }

    /// <summary>
    /// IEEE 754: 4 bytes single, 8 bytes double; values are decimal.
    /// </summary>
    [DataContract]
    public class FloatModbusConverter : BaseModbusConverter
    {
        public FloatModbusConverter(int dataLength) : base(dataLength) { }

        public override string ValueType => "Float";

        public override object Convert(byte[] rawValue)
        {
            // Any length below eight reads a single from the first four bytes. A NaN or infinite
            // reading cannot be cast to decimal and throws OverflowException.
            return DataLength >= 8
                ? (decimal) BitConverter.ToDouble(rawValue, 0)
                : (decimal) BitConverter.ToSingle(rawValue, 0);
        }

        public override byte[] ConvertBack(object value)
        {
            var number = System.Convert.ToDecimal(value);
            // Always produces 4 or 8 bytes, whatever DataLength says. Narrowing to single may
            // round the decimal.
            return DataLength >= 8
                ? BitConverter.GetBytes(decimal.ToDouble(number))
                : BitConverter.GetBytes(decimal.ToSingle(number));
        }
    }

    /// <summary>
    /// The possible values come from the previous value; a raw value outside them throws.
    /// </summary>
    [DataContract]
    public class EnumModbusConverter : BaseModbusConverter
    {
        public EnumModbusConverter(int dataLength) : base(dataLength) { }

        public override string ValueType => "Enum";

        public override object Convert(byte[] rawValue) => (int) ToUInt64(rawValue);

        public override object Update(byte[] rawValue, object oldValue)
        {
            // oldValue must be an EnumValue, or the cast throws.
            var enumValue = (EnumValue) oldValue;
            var value = (int) ToUInt64(rawValue);
            // An unknown raw value makes First throw InvalidOperationException. When entries share
            // a value, the earlier one wins.
            return new EnumValue(enumValue.ElementPossibleValues, enumValue.ElementPossibleValues.First(en => en.Value == value));
        }

        public override byte[] ConvertBack(object value) => FromUInt64((ulong) ((EnumValue) value).SelectedValue.Value);
    }

    /// <summary>
    /// ASCII text, zero-padded to the data length.
    /// </summary>
    [DataContract]
    public class StringModbusConverter : BaseModbusConverter
    {
        public StringModbusConverter(int dataLength) : base(dataLength) { }

        public override string ValueType => "String";

        /// <summary>
        /// Trailing NUL padding is cut, so bytes 41 42 00 00 read as "AB". Bytes above 0x7F decode
        /// as '?'.
        /// </summary>
        public override object Convert(byte[] rawValue) => Encoding.ASCII.GetString(rawValue).TrimEnd('\0');

        public override byte[] ConvertBack(object value)
        {
            // Null becomes all zero bytes. Longer text is cut to DataLength bytes, and characters
            // outside ASCII are encoded as '?'.
            return Encoding.ASCII.GetBytes((string) value ?? string.Empty).Concat(new byte[DataLength]).Take(DataLength).ToArray();
        }
    }

    /// <summary>
    /// Four bytes, the first octet in the highest byte.
    /// </summary>
    [DataContract]
    public class IpAddressModbusConverter : BaseModbusConverter
    {
        public IpAddressModbusConverter() : base(4) { }

        public override string ValueType => "IpAddress";

        /// <summary>
        /// Reversing the lowest-first bytes puts the highest byte first, so bytes 04 03 02 01 give
        /// the octets 1, 2, 3, 4.
        /// </summary>
        public override object Convert(byte[] rawValue) => new IPAddress(rawValue.Take(4).Reverse().ToArray());

        /// <summary>
        /// Reverses back to lowest byte first. The result has as many bytes as the address holds.
        /// </summary>
        public override byte[] ConvertBack(object value) => ((IPAddress) value).GetAddressBytes().Reverse().ToArray();
    }
}
