/*
 * Wraps a string, which may be null, as an ITypableValue. Equality uses ordinal string.Equals, and
 * hashing returns 0 for a wrapped null so equal values hash alike; a clone shares the same
 * immutable string.
 */
using System;

namespace PluginsCommonAccessLibrary.BaseValueTypes
{
    public class StringValue : ITypableValue, ICloneable
    {
        readonly string _value;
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
                // The null value holds an empty string, not null, so under Equals it differs from
                // a StringValue built from null.
                return new StringValue(string.Empty);
            }
        }

        public StringValue(string value)
        {
            _value = value;
        }

        public object Clone()
        {
            return new StringValue(_value);
        }

        public bool CompareType(ITypableValue value)
        {
            return value is StringValue;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is StringValue))
            {
                return false;
            }

            StringValue value = (StringValue)obj;
            // Two wrapped nulls compare equal; a null on one side only compares
            // unequal.
            return string.Equals(_value, value._value);
        }

        public override int GetHashCode()
        {
            // A wrapped null hashes to 0, which keeps hashing consistent with Equals treating two
            // nulls as equal.
            if (_value == null)
            {
                return 0;
            }

            return _value.GetHashCode();
        }
    }
}
