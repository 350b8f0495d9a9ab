/*
 * Float converter settings: error-code texts by code, plus flags for a timestamp and for
 * error-code handling.
 */
using System.Collections.Generic;

namespace GraphicsUtility.Jalmenex.Models.Converter;

public class JalmenexFloatParameterConverterData(int size) : JalmenexParameterConverterData(size)
{
    public Dictionary<int, string> Strings { get; init; } = new();

    public bool HasTimestamp { get; init; }

    public bool WithErrorCode { get; init; }
}
