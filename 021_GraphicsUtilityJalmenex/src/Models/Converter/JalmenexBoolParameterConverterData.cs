/*
 * Converter settings for boolean parameters: the two raw 16-bit values that stand for false and
 * true.
 */
using System.Runtime.InteropServices;

namespace GraphicsUtility.Jalmenex.Models.Converter;

public class
    JalmenexBoolParameterConverterData(int size)
    : JalmenexParameterConverterData(size)
{
    public JalmenexBoolValue BoolValue { get; init; }
}

/// <summary>
/// Sequential layout keeps FalseValue before TrueValue in memory.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct JalmenexBoolValue
{
    public ushort FalseValue { get; set; }

    public ushort TrueValue { get; set; }
}
