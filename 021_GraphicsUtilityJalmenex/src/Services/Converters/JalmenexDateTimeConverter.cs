/*
 * Turns the raw bytes of a date or date-and-time parameter into a DateTimeParameterValue. The base
 * class selects this converter for element type DateTime or Date with Jalmenex type CLK_frm_DateTime.
 * Convert then passes the parameter's size, clock template, storage format and human-readable flag
 * to the library's ConverterClkFrmDateTime.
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

public class JalmenexDateTimeConverter() : JalmenexConverterBase([ElementType.DateTime, ElementType.Date], JalmenexType.CLK_frm_DateTime)
{
    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        JalmenexDateTimeParameterConverterData converterData = GetConverterData(parameterModel);
        // The enum cast maps by underlying number, so JalmenexFormatStorageType must keep the library
        // enum's member order.
        FormatStorageType formatStorageType = (FormatStorageType)converterData.FormatStorageType;
        byte clockTemplate = converterData.ClockTemplate;
        bool isHumanReadableDate = converterData.IsHumanReadableDate;
        int size = converterData.Size;
        ConverterClkFrmDateTime converter = new(size, clockTemplate, formatStorageType, isHumanReadableDate);
        DateTime value = converter.ConvertBack(rawValue);
        return new DateTimeParameterValue(value);
    }

    /// <summary>
    /// If the parameter holds another kind of converter data, or is not an Jalmenex parameter, this
    /// falls back to size 0 with default settings.
    /// </summary>
    private JalmenexDateTimeParameterConverterData GetConverterData(ParameterModel parameterModel) =>
        parameterModel.GetConverterData<JalmenexDateTimeParameterConverterData>() ??
        new(0);
}
