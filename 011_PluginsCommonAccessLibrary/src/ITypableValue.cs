/*
 * Common contract for wrapped values: a type check against another value, the raw model value, and
 * a null value.
 */
using System;

namespace PluginsCommonAccessLibrary
{
    public interface ITypableValue : ICloneable
    {
        bool CompareType(ITypableValue value);
        object ModelValue { get; }
        ITypableValue NullValue { get; }
    }
}
