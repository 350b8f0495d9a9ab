/*
 * Turns raw bytes of a String parameter with Jalmenex type ASCII into a StringParameterValue. The
 * library's ASCII converter is built with the size from the parameter's converter data. Any Jalmenex
 * converter-data type is accepted for that size, because the lookup asks for the base type.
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

public class JalmenexStringConverter() : JalmenexConverterBase([ElementType.String], JalmenexType.ASCII)
{
    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        JalmenexParameterConverterData converterData = GetConverterData(parameterModel);
        ConverterAscii converter = new(converterData.Size);
        string value = converter.ConvertBack(rawValue);
        StringParameterValue result = new(value);
        return result;
    }

    private JalmenexParameterConverterData GetConverterData(ParameterModel parameterModel) =>
        parameterModel.GetConverterData<JalmenexParameterConverterData>() ??
        new(0);
}
