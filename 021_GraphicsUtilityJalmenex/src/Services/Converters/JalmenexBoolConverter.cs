/*
 * Turns raw bytes of a Bool parameter with Jalmenex type Bool into a BoolParameterValue. The
 * parameter's bool settings give the two raw values that stand for false and true, and the size,
 * to the library's ConverterBool; a raw value that is neither of them is an error.
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Jalmenex.Extensions;
using GraphicsUtility.Jalmenex.Models;
using GraphicsUtility.Jalmenex.Models.Converter;

using OwenioNet.DataConverter.Converter;
using OwenioNet.DataConverter.Types;

namespace GraphicsUtility.Jalmenex.Services.Converters;

public class JalmenexBoolConverter() : JalmenexConverterBase([ElementType.Bool], JalmenexType.Bool)
{
    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        JalmenexBoolParameterConverterData converterData = GetConverterData(parameterModel);
        BoolValue boolValue = new(converterData.BoolValue.FalseValue, converterData.BoolValue.TrueValue);
        ConverterBool converter = new(boolValue, converterData.Size);
        bool value = converter.ConvertBack(rawValue);
        return new BoolParameterValue(value);
    }

    private JalmenexBoolParameterConverterData GetConverterData(ParameterModel parameterModel) =>
        parameterModel.GetConverterData<JalmenexBoolParameterConverterData>() ??
        new(0);
}
