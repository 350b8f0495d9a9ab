/*
 * Converts typed editor values to and from device byte arrays, one class per supported Jalmenex
 * data type. Each class casts the incoming object to one exact type and passes it to a converter
 * from OwenioNet.DataConverter, and on reading maps that converter's result back to the editor's
 * type. Only the settings needed to rebuild the library converter are data members. The converter
 * itself is created lazily in Convert or ConvertBack, because DataContract deserialization skips
 * constructors and leaves non-member fields null. The constructors store DataLength on the shared
 * base class, and most also set JalmenexType.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Configurer.CommonObjects.ValueTypes;
using OwenioNet.DataConverter;
using OwenioNet.DataConverter.Converter;
using OwenioNet.DataConverter.Types;

namespace CommonFileConfigurationCommunication.Communications.JalmenexConverters
{
    #region RegisterConverters
    /// <summary>
    /// Writes a bool as one of two configured raw codes; _boolVals holds the false and true codes
    /// and is serialized so the converter can be rebuilt.
    /// </summary>
    [DataContract]
    public class BoolConverter : JalmenexIoConverterWrapper
    {
        [DataMember]
        private BoolValue _boolVals;

        /// <summary>
        /// Not a data member, so it is null after deserialization; Convert and ConvertBack build it
        /// from _boolVals and DataLength on first use.
        /// </summary>
        private ConverterBool _converter;
        public BoolConverter(int size, ushort falseVal, ushort trueVal)
            :base()
        {
            _boolVals = new BoolValue(falseVal, trueVal);
            JalmenexType = "Bool";
            DataLength = size;
        }

        public override byte[] Convert(object value)
        {
            if(_converter == null) _converter = new ConverterBool(_boolVals, this.DataLength);
            // Throws InvalidCastException unless value is a boxed bool.
            return _converter.Convert((bool)value);
        }

        public override object ConvertBack(byte[] bytes, object oldValue)
        {
            if (_converter == null) _converter = new ConverterBool(_boolVals, this.DataLength);
            return _converter.ConvertBack(bytes);
        }
    }

    /// <summary>
    /// Converts DateTime values using a clock template byte, BCD or hex storage and a
    /// human-readable-date flag, all serialized so the converter can be rebuilt.
    /// </summary>
    [DataContract]
    public class ClkFrmConverter : JalmenexIoConverterWrapper
    {
        [DataMember]
        private FormatStorageType _format;
        [DataMember]
        private byte _clockTemplate;
        [DataMember]
        private bool _isHumanReadableDate;

        private ConverterClkFrmDateTime _converter;
        public ClkFrmConverter(int size, bool isBcd, byte clockTemplate, bool isHumanReadableDate)
            :base()
        {
            // True picks Bcd storage and false picks Hex; the same choice is made in the other dot
            // and clock converters.
            _format = isBcd ? FormatStorageType.Bcd : FormatStorageType.Hex;
            _clockTemplate = clockTemplate;
            _isHumanReadableDate = isHumanReadableDate;
            JalmenexType = "CLK_frm_DateTime";
            DataLength = size;
        }

        public override byte[] Convert(object value)
        {
            if (_converter == null) _converter = new ConverterClkFrmDateTime(DataLength, _clockTemplate, _format, _isHumanReadableDate);
            return _converter.Convert((DateTime) value);
        }

        public override object ConvertBack(byte[] bytes, object oldValue)
        {
            if (_converter == null) _converter = new ConverterClkFrmDateTime(DataLength, _clockTemplate, _format, _isHumanReadableDate);
            return _converter.ConvertBack(bytes);
        }
    }

    /// <summary>
    /// Maps FixPoint values to the unsigned decimal-point converter; the converter is built from
    /// the storage format alone, so DataLength is stored as -1 and never passed on.
    /// </summary>
    [DataContract]
    public class DecDotiConverter : JalmenexIoConverterWrapper
    {
        [DataMember]
        private FormatStorageType _format;

        private ConverterDecDotU _converter;
        public DecDotiConverter(bool isBcd)
        :base()
        {
            _format = isBcd ? FormatStorageType.Bcd : FormatStorageType.Hex;
            // Built here and also lazily, because after deserialization this constructor does not
            // run.
            _converter = new ConverterDecDotU(_format);
            JalmenexType = "DEC_dot";
            DataLength = -1;
        }

        public override byte[] Convert(object value)
        {
            if (_converter == null) _converter = new ConverterDecDotU(_format);
            var fixPoint = (FixPoint) value;
            // The value is cast to ulong and the magnitude of the point position becomes the
            // exponent, so value 1234 with point position -2 writes mantissa 1234 and exponent 2.
            return _converter.Convert(new UnsignedFixedPoint((ulong)fixPoint.Value, (byte)Math.Abs(fixPoint.PointPosition)));
        }

        public override object ConvertBack(byte[] bytes, object oldValue)
        {
            if (_converter == null) _converter = new ConverterDecDotU(_format);
            var convertBack = _converter.ConvertBack(bytes);
            // The exponent is negated back, so mantissa 1234 and exponent 2 return new
            // FixPoint(1234, -2); a point position of +2 or -2 both read back as -2.
            return new FixPoint((long)convertBack.Mantissa, -convertBack.Exponent);
        }
    }

    /// <summary>
    /// Converts Dst values with a converter sized by DataLength; the base class already serializes
    /// that length, so this class adds no data members.
    /// </summary>
    [DataContract]
    public class DSTConverter : JalmenexIoConverterWrapper
    {
        private ConverterDst _converter;
        public DSTConverter(int size)
            :base()
        {
            DataLength = size;
        }

        public override byte[] Convert(object value)
        {
            if (_converter == null) _converter = new ConverterDst(this.DataLength);
            return _converter.Convert((Dst) value);
        }

        public override object ConvertBack(byte[] bytes, object oldValue)
        {
            if (_converter == null) _converter = new ConverterDst(this.DataLength);
            return _converter.ConvertBack(bytes);
        }
    }

    /// <summary>
    /// Writes the selected enum number directly as big-endian bytes without a library converter,
    /// and on reading looks that number up among the old value's possible values.
    /// </summary>
    [DataContract]
    public class EnumConverter : JalmenexIoConverterWrapper
    {
        public EnumConverter(int size)
            :base()
        {
            JalmenexType = "Enum";
            DataLength = size;
        }

        public override byte[] Convert(object obj)
        {
            // BitConverter returns host-order bytes, which are little-endian on common hosts, so
            // Take keeps the low-order bytes and Reverse puts the most significant first: 258
            // (0x0102) with DataLength 2 gives [02 01], then [01 02].
            return BitConverter.GetBytes(((EnumValue)obj).SelectedValue.Value)
                .Take(this.DataLength)
                .ToArray()
                .Reverse()
                .ToArray();
        }

        public override object ConvertBack(byte[] bytes, object oldValue)
        {
            try
            {

                // oldValue supplies the list of possible values, so the caller must pass the
                // current EnumValue.
                var enumvalue = (EnumValue)oldValue;
                // Reversing turns the big-endian input into little-endian for ConvertLittleEndian:
                // [01 02] becomes [02 01], giving 0x0102 = 258; Convert.ToInt32 throws
                // OverflowException above int.MaxValue.
                var temp = System.Convert.ToInt32(ConvertLittleEndian(bytes.Reverse().ToArray()));
                // First throws InvalidOperationException when no possible value has this number.
                var newValue = enumvalue.ElementPossibleValues.First(en => en.Value == temp);
                return new EnumValue(enumvalue.ElementPossibleValues, newValue, 0);
            }
            catch (Exception e)
            {
                // Every failure, including a bad cast or an unknown number, reaches the caller as
                // ArgumentException with the original exception inside.
                throw new ArgumentException(e.Message, e);
            }
        }

        private UInt64 ConvertLittleEndian(byte[] array)
        {
            int pos = 0;
            ulong result = 0;
            foreach (byte by in array)
            {
                // Byte i fills bits 8*i to 8*i+7, so the first byte in the array is the least
                // significant.
                result |= ((ulong)by) << pos;
                pos += 8;
            }
            return result;
        }
    }

    /// <summary>
    /// Converts decimal editor values as single-precision floats, using the timestamp-carrying
    /// converter when _hasTimeStamp is set; the flag is serialized so the same variant is chosen
    /// after deserialization.
    /// </summary>
    [DataContract]
    public class FloatConverter : JalmenexIoConverterWrapper
    {
        [DataMember]
        private bool _hasTimeStamp;

        private ConverterFloatTimestamp _converterFt;
        private ConverterFloat _converterF;

        public FloatConverter(int size, bool timestamp)
            :base()
        {
            DataLength = size;
            _hasTimeStamp = timestamp;
            JalmenexType = "Float";
        }

        public override byte[] Convert(object value)
        {
            if (_hasTimeStamp)
            {
                if (_converterFt == null) _converterFt =
                    new ConverterFloatTimestamp(DataLength);
                // decimal.ToSingle rounds to float precision, so only about seven significant
                // digits reach the device.
                return _converterFt.Convert(decimal.ToSingle((decimal)value), null);
            }
            else
            {
                if (_converterF == null) _converterF = new ConverterFloat(DataLength);
                return _converterF.Convert(decimal.ToSingle((decimal)value));
            }
        }

        public override object ConvertBack(byte[] bytes, object oldValue)
         {
            if (_hasTimeStamp)
            {
                if (_converterFt == null) _converterFt =
                    new ConverterFloatTimestamp(DataLength);
                // Only the Value part of the timestamped result is returned to the editor.
                return (decimal)_converterFt.ConvertBack(bytes).Value;
            }
            else
            {
                if (_converterF == null) _converterF = new ConverterFloat(DataLength);
                return (decimal)_converterF.ConvertBack(bytes);
            }
        }
    }

    [DataContract]
    public class IntConverter : JalmenexIoConverterWrapper
    {
        private ConverterI _converter;
        public IntConverter(int size)
            :base()
        {
            JalmenexType = "I";
            DataLength = size;
        }

        public override byte[] Convert(object value)
        {
            // Always uses Hex storage, unlike the dot and clock converters, which can choose BCD.
            if (_converter == null) _converter = new ConverterI(this.DataLength, FormatStorageType.Hex);
            // value must be a boxed long; Convert.ToInt32 throws OverflowException outside int
            // range, for example for 3000000000.
            return _converter.Convert(System.Convert.ToInt32((long) value));
        }

        public override object ConvertBack(byte[] bytes, object oldValue)
        {
            if (_converter == null) _converter = new ConverterI(this.DataLength, FormatStorageType.Hex);
            // Widened to long, the type that Convert expects to unbox.
            return (long)_converter.ConvertBack(bytes);
        }
    }

    /// <summary>
    /// Converts Parpoint values; like DSTConverter, it keeps only DataLength.
    /// </summary>
    [DataContract]
    public class ParpointConverter : JalmenexIoConverterWrapper
    {
        private ConverterParpoint _converter;
        public ParpointConverter(int size)
            :base()
        {
            DataLength = size;
        }

        public override byte[] Convert(object value)
        {
            if (_converter == null) _converter = new ConverterParpoint(this.DataLength);
            return _converter.Convert((Parpoint) value);
        }

        public override object ConvertBack(byte[] bytes, object oldValue)
        {
            if (_converter == null) _converter = new ConverterParpoint(this.DataLength);
            return _converter.ConvertBack(bytes);
        }
    }

    /// <summary>
    /// Signed counterpart of DecDotiConverter, with the same -1 DataLength and the same BCD or hex
    /// choice; its converter is created only lazily.
    /// </summary>
    [DataContract]
    public class SDecDotiConverter : JalmenexIoConverterWrapper
    {
        [DataMember]
        private FormatStorageType _format;

        private ConverterDecDotS _converter;
        public SDecDotiConverter(bool isBcd)
            :base()
        {
            _format = isBcd ? FormatStorageType.Bcd : FormatStorageType.Hex;
            JalmenexType = "DEC_dot_SGND";
            DataLength = -1;
        }

        public override byte[] Convert(object value)
        {
            if (_converter == null) _converter = new ConverterDecDotS(_format);
            var fixPoint = (FixPoint) value;
            // As in DecDotiConverter, the value is cast to ulong and the point position's
            // magnitude becomes the exponent.
            return _converter.Convert(new FixedPoint((ulong)fixPoint.Value, (byte)Math.Abs(fixPoint.PointPosition)));
        }

        public override object ConvertBack(byte[] bytes, object oldValue)
        {
            if (_converter == null) _converter = new ConverterDecDotS(_format);
            var convertBack = _converter.ConvertBack(bytes);
            // The cast through int narrows the mantissa to a 32-bit signed value before it is
            // widened to long; the exponent is negated back as in DecDotiConverter.
            return new FixPoint((long)(int)convertBack.Mantissa, -convertBack.Exponent);

        }
    }

    /// <summary>
    /// Converts decimal values and takes the decimal's own scale as the stored exponent.
    /// </summary>
    [DataContract]
    public class StoredDotConverter : JalmenexIoConverterWrapper
    {
        [DataMember]
        private FormatStorageType _format;

        private ConverterStoredDot _converter;
        public StoredDotConverter(bool isBcd)
            :base()
        {
            _format = isBcd ? FormatStorageType.Bcd : FormatStorageType.Hex;
            JalmenexType = "STORED_DOT";
            DataLength = -1;
        }

        public override byte[] Convert(object value)
        {
            if (_converter == null) _converter = new ConverterStoredDot(_format);

            var decimalValue = (decimal) value;

            // Element 3 of Decimal.GetBits holds the flags, with the scale in bits 16 to 23, which
            // lands in bytes[2] on a little-endian host: 12.34m gives 2, and 12.340m gives 3
            // because decimal keeps trailing zeros.
            var bits = Decimal.GetBits(decimalValue)[3];
            var bytes = BitConverter.GetBytes(bits);
            var exp = bytes[2];

            // The value is passed as a double, so digits beyond double precision are rounded
            // before conversion.
            var fixPoint = new FixedPoint(Decimal.ToDouble(decimalValue), (byte)exp);
            return _converter.Convert(fixPoint);
        }

        public override object ConvertBack(byte[] bytes, object oldValue)
        {
            if (_converter == null) _converter = new ConverterStoredDot(_format);
            var convertedValue = _converter.ConvertBack(bytes);
            var unsignedValue = convertedValue.AsDouble();
            // The scale is not read back; the result is whatever decimal the double converts to.
            return (decimal)unsignedValue;
        }
    }

    /// <summary>
    /// Converts strings through an ASCII converter sized by DataLength.
    /// </summary>
    [DataContract]
    public class StringConverter : JalmenexIoConverterWrapper
    {
        private ConverterAscii _converter;
        public StringConverter(int size)
            :base()
        {
            JalmenexType = "ASCII";
            DataLength = size;
        }

        public override byte[] Convert(object value)
        {
            if (_converter == null) _converter = new ConverterAscii(this.DataLength);
            // A non-string throws InvalidCastException; null passes the cast and goes to the
            // converter unchanged.
            return _converter.Convert((string) value);
        }

        public override object ConvertBack(byte[] bytes, object oldValue)
        {
            if (_converter == null) _converter = new ConverterAscii(this.DataLength);
            return _converter.ConvertBack(bytes);
        }
    }

    /// <summary>
    /// Time-only counterpart of ClkFrmConverter: converts TimeSpan values using the clock template
    /// and BCD or hex storage.
    /// </summary>
    [DataContract]
    public class TimeConverter : JalmenexIoConverterWrapper
    {
        [DataMember]
        private FormatStorageType _format;
        [DataMember]
        private byte _clockTemplate;

        private ConverterClkFrmTime _converter;
        public TimeConverter(int size, bool isBcd, byte clockTemplate)
            :base()
        {
            _format = isBcd ? FormatStorageType.Bcd : FormatStorageType.Hex;
            _clockTemplate = clockTemplate;
            JalmenexType = "CLK_frm_Time";
            DataLength = size;
        }

        public override byte[] Convert(object value)
        {
            if (_converter == null) _converter = new ConverterClkFrmTime(this.DataLength, _clockTemplate, _format);
            return _converter.Convert((TimeSpan)value);
        }

        public override object ConvertBack(byte[] bytes, object oldValue)
        {
            if (_converter == null) _converter = new ConverterClkFrmTime(this.DataLength, _clockTemplate, _format); 
            return _converter.ConvertBack(bytes);
        }
    }

    [DataContract]
    public class UbConverter : JalmenexIoConverterWrapper
    {
        private ConverterU _converter;
        public UbConverter(int size) 
            :base()
        {
            JalmenexType = "U";
            DataLength = size;
        }

        public override byte[] Convert(object obj)
        {
            if (_converter == null) _converter = new ConverterU(this.DataLength, FormatStorageType.Hex);
            // obj must be a boxed ulong; Convert.ToUInt32 throws OverflowException above
            // 4294967295.
            return _converter.Convert(System.Convert.ToUInt32((ulong)obj));
        }

        public override object ConvertBack(byte[] bytes, object oldValue)
        {
            if (_converter == null) _converter = new ConverterU(this.DataLength, FormatStorageType.Hex);
            // Widened to ulong, the type that Convert unboxes.
            return (ulong)_converter.ConvertBack(bytes);
        }
    }
    #endregion
}
