/*
 * Wraps a simple-type converter so that raw values whose last byte carries an error marker are
 * shown as text instead of a number. Reads are checked for the marker first and go to the wrapped
 * converter otherwise. Writes and the type name come straight from the wrapped converter, so a
 * value passed to ConvertBack must be of the wrapped converter's type.
 */
using FenleLix.Localization.Properties;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CommonMxCommunication.Interfaces;
using CommonMxCommunication.Properties;

namespace CommonMxCommunication.Converters
{
    [DataContract]
    public class DecimalWithErrorCodeConveter<T> : IModbusValueConverter
        where T : BaseSimpleTypeConverter
    {
        [DataMember]
        private T _baseConvertor;

        [DataMember]
        protected readonly int _dataLength;

        [DataMember]
        readonly IDictionary<int, string> _strings;

        public DecimalWithErrorCodeConveter(int dataLength, IDictionary<int, string> strings)
        {
            _dataLength = dataLength;
            _strings = strings;
            // T must have a public constructor taking one int, the data length, or
            // Activator.CreateInstance throws.
            _baseConvertor = (T)Activator.CreateInstance(typeof(T), new object[] { dataLength });
        }

        protected virtual bool IsErrorCode(byte[] rawValue, out int code)
        {
            // Marked when the high nibble of the last byte is all ones: 0xF3 gives code 243, while
            // 0xE3 is a normal value.
            if ((rawValue[_dataLength - 1] & 0xF0) == 0xF0)
            {
                code = rawValue[_dataLength - 1];
                return true;
            }

            code = -1;
            return false;
        }

        public virtual object Convert(byte[] rawValue)
        {
            int code;
            if (IsErrorCode(rawValue, out code))
            {
                // Without a map, or for a code not in it, the generic localized error format is
                // filled with the code.
                if (_strings?.ContainsKey(code) ?? false)
                {
                    return _strings[code];
                }

                return string.Format(ErrorCodeResources.Err, code);
            }

            return _baseConvertor.Convert(rawValue);
        }

        public virtual byte[] ConvertBack(object value)
        {
            return _baseConvertor.ConvertBack(value);
        }

        public virtual object Update(byte[] rawValue, object oldValue)
        {
            return Convert(rawValue);
        }

        public string ValueType
        {
            get
            {
                return _baseConvertor.ValueType;
            }
        }
    }
}
