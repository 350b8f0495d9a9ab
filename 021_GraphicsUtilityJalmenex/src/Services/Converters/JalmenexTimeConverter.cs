/*
 * Turns raw bytes of a Time parameter with Jalmenex type CLK_frm_Time into a TimeParameterValue. The
 * parameter's time settings supply the size, clock template and storage format to the library's
 * ConverterClkFrmTime. A parameter without time settings falls back to size 0 and default values.
 */
using System;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Jalmenex.Extensions;
using GraphicsUtility.Jalmenex.Models;
using GraphicsUtility.Jalmenex.Models.Converter;
using GraphicsUtility.Jalmenex.Services.MessageResolvers;

using OwenioNet.DataConverter.Converter;
using OwenioNet.DataConverter.Types;

namespace GraphicsUtility.Jalmenex.Services.Converters;

public class JalmenexTimeConverter() : JalmenexConverterBase([ElementType.Time], JalmenexType.CLK_frm_Time)
{
    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        JalmenexTimeParameterConverterData converterData = GetConverterData(parameterModel);
        // The cast maps by underlying number, so JalmenexFormatStorageType must stay aligned with the
        // library enum.
        FormatStorageType formatStorageType = (FormatStorageType)converterData.FormatStorageType;
        byte clockTemplate = converterData.ClockTemplate;
        int size = converterData.Size;
        ConverterClkFrmTime converter = new(size, clockTemplate, formatStorageType);
        TimeSpan value = converter.ConvertBack(rawValue);
        return new TimeParameterValue(value);
    }

    private JalmenexTimeParameterConverterData GetConverterData(ParameterModel parameterModel) =>
        parameterModel.GetConverterData<JalmenexTimeParameterConverterData>() ??
        new(0);
}
