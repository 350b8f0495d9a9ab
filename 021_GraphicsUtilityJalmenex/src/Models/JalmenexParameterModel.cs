/*
 * Parameter model for the Jalmenex protocol, carrying the Jalmenex wire type, data length, channel index
 * and converter settings that the converters read.
 */
using System;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Jalmenex.Models.Converter;

namespace GraphicsUtility.Jalmenex.Models;

public class JalmenexParameterModel(
    Guid id,
    string name,
    ElementType type,
    string fullName) : ParameterModel(id, name, type, fullName)
{
    public string Hash { get; init; } = string.Empty;

    public int ChanelIndex { get; init; } = 0;

    /// <summary>
    /// The default is the base data type with size 0, so typed lookups of a more specific settings
    /// class fall back to their own defaults.
    /// </summary>
    public JalmenexParameterConverterData ConvertData { get; init; } = new(0);

    public JalmenexType JalmenexType { get; init; } = JalmenexType.ASCII;

    /// <summary>
    /// The float converter uses this as its byte size.
    /// </summary>
    public int DataLength { get; init; } = 0;
    public ushort? Index { get; init; }
}
