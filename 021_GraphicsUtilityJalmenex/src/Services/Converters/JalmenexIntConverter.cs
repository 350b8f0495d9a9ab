using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Jalmenex.Extensions;
using GraphicsUtility.Jalmenex.Models;
using GraphicsUtility.Jalmenex.Models.Converter;
using GraphicsUtility.Jalmenex.Services.MessageResolvers;

using OwenioNet.DataConverter.Converter;
using OwenioNet.DataConverter.Types;

namespace GraphicsUtility.Jalmenex.Services.Converters;

public class JalmenexIntConverter() : JalmenexConverterBase([ElementType.Int], JalmenexType.I)
{
    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        JalmenexParameterConverterData converterData = GetConverterData(parameterModel);
        ConverterI converter = new(converterData.Size, FormatStorageType.Bin);
        long value = converter.ConvertBack(rawValue);
        LongParameterValue result = new(value);
        return result;
    }

    private JalmenexParameterConverterData GetConverterData(ParameterModel parameterModel) =>
        parameterModel.GetConverterData<JalmenexParameterConverterData>() ??
        new(0);
}
