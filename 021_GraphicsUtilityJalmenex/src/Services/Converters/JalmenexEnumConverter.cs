/*
 * Turns raw bytes of an Enum-typed parameter into an EnumParameterValue. The bytes are read as an
 * unsigned number with the most significant byte first. That number and the parameter's table of
 * possible values go into the result.
 */
using System.Linq;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Jalmenex.Extensions;
using GraphicsUtility.Jalmenex.Models;
using GraphicsUtility.Jalmenex.Models.Converter;
using GraphicsUtility.Jalmenex.Services.MessageResolvers;

using OwenioNet.DataConverter.Converter;
using OwenioNet.DataConverter.Types;

namespace GraphicsUtility.Jalmenex.Services.Converters;

public class JalmenexEnumConverter() : JalmenexConverterBase([ElementType.Enum], JalmenexType.Enum)
{
    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        JalmenexEnumParameterConverterData converterData = GetConverterData(parameterModel);
        // Reversing the bytes before the little-endian fold makes the first byte the most
        // significant. For example, [0x01, 0x02] becomes 0x0102, which is 258.
        ulong convertedValue = ConvertLittleEndian(rawValue.Reverse().ToArray());
        // Convert.ToInt32 throws OverflowException when the value is above int.MaxValue.
        long longValue = System.Convert.ToInt32(convertedValue);
        return new EnumParameterValue(longValue, converterData.PossibleValues);
    }

    /// <summary>
    /// Each byte is ORed in eight bits higher than the one before it. An empty array yields 0.
    /// </summary>
    private ulong ConvertLittleEndian(byte[] array)
    {
        int pos = 0;
        ulong result = 0;
        foreach (byte by in array)
        {
            result |= ((ulong)by) << pos;
            pos += 8;
        }
        return result;
    }

    private JalmenexEnumParameterConverterData GetConverterData(ParameterModel parameterModel) =>
        parameterModel.GetConverterData<JalmenexEnumParameterConverterData>() ??
        new(0);
}
