/*
 * Turns raw bytes of a Float parameter into a FloatParameterValue that also carries an optional
 * device error code and its text. The error check runs first, then the value is decoded. The size
 * comes from the parameter's DataLength, not from the converter data.
 */
using System.Collections.Generic;
using GraphicsUtility.Common;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Jalmenex.Extensions;
using GraphicsUtility.Jalmenex.Models;
using GraphicsUtility.Jalmenex.Models.Converter;
using GraphicsUtility.Jalmenex.Services.MessageResolvers;

using OwenioNet.DataConverter.Converter;
using OwenioNet.DataConverter.Types;

namespace GraphicsUtility.Jalmenex.Services.Converters;

public class JalmenexFloatConverter() : JalmenexConverterBase([ElementType.Float], JalmenexType.Float)
{
    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        JalmenexFloatParameterConverterData converterData = GetConverterData(parameterModel);
        JalmenexParameterModel jalmenexParam = parameterModel.GetTypedParam();
        // The error is reported only when the settings enable error codes and the bytes match the
        // error pattern. Otherwise the result carries -1 and empty text.
        bool withErrorCode = converterData.WithErrorCode;
        bool isError = IsError(rawValue);
        int size = jalmenexParam.DataLength;

        int error = -1;
        string errorText = string.Empty;
        if (withErrorCode && isError)
        {
            error = GetErrorCode(rawValue);
            // Looks up text for the code in the parameter's Strings table. A code with no entry
            // gets "Error".
            errorText = converterData.Strings.GetValueOrDefault(error, "Error");
        }

        float value;

        // With a timestamp, the library returns a wrapped result, and only its Value is kept.
        if (converterData.HasTimestamp)
        {
            ConverterFloatTimestamp converter = new(size);
            value = converter.ConvertBack(rawValue).Value;
        }
        else
        {
            ConverterFloat converter = new(size);
            value = converter.ConvertBack(rawValue);
        }

        FloatParameterValue floatParameterValue = new(value, error, errorText);
        return floatParameterValue;
    }

    private bool IsError(byte[] rawValue) => GetErrorCode(rawValue) > -1;

    /// <summary>
    /// An error is a single byte whose high nibble is all ones, so codes range from 0xF0 to 0xFF.
    /// For example, [0xF5] gives 0xF5 &amp; 0xF0 = 0xF0, so the code is 245. A [0xF5, 0x00] input
    /// gives -1.
    /// </summary>
    private int GetErrorCode(byte[] rawValue)
    {
        int error = -1;
        if (rawValue.Length == 1 && (rawValue[0] & 0xf0) == 0xf0)
        {
            error = rawValue[0];
        }

        return error;
    }

    private JalmenexFloatParameterConverterData GetConverterData(ParameterModel parameterModel) =>
        parameterModel.GetConverterData<JalmenexFloatParameterConverterData>() ??
        new(0);
}
