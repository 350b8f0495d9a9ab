/*
 * Wraps any comparable value type T, such as int or double, as an ITypableValue that can also be
 * sorted. The value is exposed boxed through ModelValue and typed through ModelTypeValue, and
 * ordering, hashing, text and equality all come from T itself.
 */
using System;

namespace PluginsCommonAccessLibrary.BaseValueTypes
{
    public struct NumericValue<T> : ITypableValue, ICloneable, IComparable where T : struct, IComparable
    {
        readonly T _value;
        public object ModelValue
        {
            get
            {
                return _value;
            }
        }
        public T ModelTypeValue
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
                // new T() is the default of T, so the null value of a NumericValue<int> wraps 0.
                return new NumericValue<T>(new T());
            }
        }

        public NumericValue(T value)
        {
            _value = value;
        }

        public object Clone()
        {
            // Returns a new boxed struct holding the same value.
            return new NumericValue<T>(_value);
        }

        public bool CompareType(ITypableValue value)
        {
            // Matches only the same T, so a NumericValue<int> and a NumericValue<long> count as
            // different types.
            return value is NumericValue<T>;
        }

        public int CompareTo(object obj)
        {
            // Another NumericValue<T> is compared by its value; anything else goes straight to
            // T.CompareTo.
            return _value.CompareTo(obj is NumericValue<T> other ? other._value : obj);
        }

        public override string ToString()
        {
            return _value.ToString();
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is NumericValue<T>))
            {
                return false;
            }

            NumericValue<T> value = (NumericValue<T>)obj;
            // ModelValue boxes the other value as T, so T.Equals(object) compares the two numbers,
            // for example 5 and 5 give true.
            return _value.Equals(value.ModelValue);
        }
    }
}
