/*
 * Turns raw bytes of an UnsignedInt parameter with Jalmenex type U into a UlongParameterValue, using
 * the library's ConverterU. The size comes from the base converter data, which every Jalmenex
 * parameter has. Binary storage is always used, whatever format the settings name.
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

public class JalmenexUnsignedConverter() : JalmenexConverterBase([ElementType.UnsignedInt], JalmenexType.U)
{
    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        JalmenexParameterConverterData converterData = GetConverterData(parameterModel);
        ConverterU converter = new(converterData.Size, FormatStorageType.Bin);
        ulong value = converter.ConvertBack(rawValue);
        UlongParameterValue result = new(value);
        return result;
    }

    private JalmenexParameterConverterData GetConverterData(ParameterModel parameterModel) =>
        parameterModel.GetConverterData<JalmenexParameterConverterData>() ??
        new(0);
}
