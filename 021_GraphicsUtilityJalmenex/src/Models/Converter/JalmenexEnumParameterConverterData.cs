/*
 * Enum converter settings mapping each raw number to its display text.
 */
using System.Collections.Generic;

namespace GraphicsUtility.Jalmenex.Models.Converter;

public class JalmenexEnumParameterConverterData(int size) : JalmenexParameterConverterData(size)
{
    public Dictionary<long, string> PossibleValues { get; init; } = new();
}
