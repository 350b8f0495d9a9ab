/*
 * A typable value chosen from a fixed set of integer-keyed labels, with the chosen pair in
 * SelectedValue.
 */
using System;
using System.Collections.Generic;

namespace PluginsCommonAccessLibrary
{
    public interface IEnumeration : ITypableValue, ICloneable
    {
        Dictionary<int, string> Enumerations { get; }
        KeyValuePair<int, string> SelectedValue { get; set; }
    }
}
