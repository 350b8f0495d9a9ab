/*
 * Abstract base for converters between raw register bytes and a value; Update ignores the old
 * value and simply converts the new bytes again.
 */
using System.Runtime.Serialization;
using CommonMxCommunication.Interfaces;

namespace CommonMxCommunication.Converters
{
    [DataContract]
    public abstract class BaseSimpleTypeConverter : IModbusValueConverter
    {
        public abstract object Convert(byte[] rawValue);

        public abstract byte[] ConvertBack(object value);

        public abstract string ValueType { get; }

        public object Update(byte[] rawValue, object oldValue)
        {
            return Convert(rawValue);
        }
    }
}
