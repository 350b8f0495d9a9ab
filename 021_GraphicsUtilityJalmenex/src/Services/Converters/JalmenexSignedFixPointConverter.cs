/*
 * Turns raw bytes of a FloatingPoint parameter with Jalmenex type DEC_dot_SGND into a
 * FixPointParameterValue. The library's signed fixed-point converter decodes the bytes in the
 * configured binary or BCD storage. Its mantissa and exponent are then recast for the result type.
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

public class JalmenexSignedFixPointConverter()
    : JalmenexConverterBase([ElementType.FloatingPoint], JalmenexType.DEC_dot_SGND)
{
    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        JalmenexFormattedParameterConverterData converterData = GetConverterData(parameterModel);
        FormatStorageType formatStorageType = (FormatStorageType)converterData.FormatStorageType;
        ConverterDecDotS converter = new(formatStorageType);
        FixedPoint value = converter.ConvertBack(rawValue);
        long mantissa = (long)value.Mantissa;
        // The exponent is negated before narrowing, so a library exponent of -2 is passed on as 2.
        byte exponent = (byte)(-value.Exponent);
        return new FixPointParameterValue(mantissa, exponent);
    }

    private JalmenexFormattedParameterConverterData GetConverterData(ParameterModel parameterModel) =>
        parameterModel.GetConverterData<JalmenexFormattedParameterConverterData>() ??
        new(0);
}
