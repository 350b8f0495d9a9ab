/*
 * Wraps an IPAddress as an ITypableValue so it can be cloned, compared by type and used in
 * equality checks and hashing alongside the other value types. Equality and hashing defer to the
 * wrapped address, while CompareType accepts any other IpValue whatever its address.
 */
using System;
using System.Net;

namespace PluginsCommonAccessLibrary.BaseValueTypes
{
    public class IpValue : ITypableValue, ICloneable
    {
        readonly IPAddress _value;
        public object ModelValue
        {
            get
            {
                return _value;
            }
        }

        public ITypableValue NullValue
        {
            get
            {
                // The null value wraps IPAddress.None, a real address object, rather than a null
                // reference.
                return new IpValue(IPAddress.None);
            }
        }

        public IpValue(IPAddress value)
        {
            _value = value;
        }

        public object Clone()
        {
            // Rebuilds the address from its bytes, so the clone holds its own IPAddress instance
            // instead of sharing this one.
            return new IpValue(new IPAddress(_value.GetAddressBytes()));
        }

        public bool CompareType(ITypableValue value)
        {
            return value is IpValue;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is IpValue))
            {
                return false;
            }

            IpValue value = (IpValue)obj;
            return _value.Equals(value._value);
        }

        public override int GetHashCode()
        {
            if (_value == null)
            {
                return 0;
            }

            return _value.GetHashCode();
        }
    }
}
