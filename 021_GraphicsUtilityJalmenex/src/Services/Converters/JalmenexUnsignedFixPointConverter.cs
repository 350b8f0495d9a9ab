/*
 * Turns raw bytes of a FloatingPoint parameter with Jalmenex type DEC_dot into a
 * FixPointParameterValue. It shares its element type with the signed converter, so only the Jalmenex
 * type separates the two. The library decodes in the configured storage format, and the exponent
 * is negated, so -3 becomes 3.
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Jalmenex.Extensions;
using GraphicsUtility.Jalmenex.Models;
using GraphicsUtility.Jalmenex.Models.Converter;
using GraphicsUtility.Jalmenex.Services.MessageResolvers;

using OwenioNet.DataConverter.Converter;
using OwenioNet.DataConverter.Types;

namespace GraphicsUtility.Jalmenex.Services.Converters;

public class JalmenexUnsignedFixPointConverter()
    : JalmenexConverterBase([ElementType.FloatingPoint], JalmenexType.DEC_dot)
{
    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        JalmenexFormattedParameterConverterData converterData = GetConverterData(parameterModel);

        FormatStorageType formatStorageType = (FormatStorageType)converterData.FormatStorageType;
        ConverterDecDotU converter = new(formatStorageType);
        UnsignedFixedPoint value = converter.ConvertBack(rawValue);
        long mantissa = (long)value.Mantissa;
        byte exponent = (byte)(-value.Exponent);
        return new FixPointParameterValue(mantissa, exponent);
    }

    private JalmenexFormattedParameterConverterData GetConverterData(ParameterModel parameterModel) =>
        parameterModel.GetConverterData<JalmenexFormattedParameterConverterData>() ??
        new(0);
}
