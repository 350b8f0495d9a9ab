/*
 * Turns the raw bytes of a floating parameter into a float or double reading, or into an errored
 * reading when the device sent an error code. Convert first checks the byte at index DataLength-1.
 * If its top four bits are all set, GetErroredParamValue takes that byte as the code and looks up
 * its text in the parameter's error dictionary. Otherwise GetParameterValue decodes the bytes
 * according to DataLength. Each step writes a log event on the parameter, with _className as the
 * source.
 */
using System.Diagnostics;
using GraphicsUtility.Autodetect.Exceptions;
using GraphicsUtility.Autodetect.Models;
using GraphicsUtility.Autodetect.Models.ConverterData;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Services.Extensions;

namespace GraphicsUtility.Autodetect.Services.Converters;

[DebuggerDisplay("{GetType().Name} (для {SupportedParameterType})")]
public class AutodetectFloatConverter : AutodetectConverterBase
{
    private const string _className = nameof(AutodetectFloatConverter);
    public AutodetectFloatConverter() : base(ElementType.Float)
    {
    }


    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        var typedParameter = GetTypedParameter(parameterModel);
        typedParameter.LogParameterEvent(_className, nameof(Convert), "about to convert parameter's bytes", new KeyValuePair<string, object>("typedParameter", typedParameter));
        
        // IsErrorCode and then GetErroredParamValue both call GetErrorCode, so the code byte is
        // read and logged twice for an errored reading.
        var isError = IsErrorCode(rawValue, typedParameter);
        
        typedParameter.LogParameterEvent(_className, nameof(Convert), $"{nameof(isError)}={isError}", new KeyValuePair<string, object>("typedParameter", typedParameter));

        
        ParameterValueBase paramValue;
        if (isError)
        {
            paramValue = GetErroredParamValue(rawValue, typedParameter);
        }
        else
        {
            paramValue = GetParameterValue(rawValue, typedParameter);
        }
        typedParameter.LogParameterEvent(_className, nameof(Convert), "Value after is", new KeyValuePair<string, object>("paramValue", paramValue));

        return paramValue;
    }

    /// <summary>
    /// The reading keeps the parameter's default float value when it has one. Without a default,
    /// the error code itself becomes the value. For example, a last byte of 0xF3 gives code 243; if
    /// the dictionary has no 243, the text is "Error 243".
    /// </summary>
    private FloatParameterValue GetErroredParamValue(byte[] rawValue, AutodetectParameterModel typedParameter)
    {
        typedParameter.LogParameterEvent(_className, nameof(GetErroredParamValue), "about to convert errored parameter", new KeyValuePair<string, object>("typedParameter", typedParameter));

        var errors = GetErrorsDictionary(typedParameter);
        typedParameter.LogParameterEvent(_className, nameof(GetErroredParamValue), $"ErrorsDictionary", new KeyValuePair<string, object>("errors", errors));

        var errorCode = GetErrorCode(rawValue, typedParameter);
        typedParameter.LogParameterEvent(_className, nameof(GetErroredParamValue), $"errorCode", new KeyValuePair<string, object>("errorCode", errorCode));

        var errorText = errors.GetValueOrDefault(errorCode, $"Error {errorCode}");
        typedParameter.LogParameterEvent(_className, nameof(GetErroredParamValue), $"errorText", new KeyValuePair<string, object>("errorText", errorText));

        // Only TypedValue is taken from this fallback. Its own code of -1 and its empty text are
        // replaced on the next line.
        var defaultParamValue = typedParameter.DefaultValue as FloatParameterValue ?? new FloatParameterValue(errorCode, -1, string.Empty);

        var erroredFloatValue = new FloatParameterValue(defaultParamValue.TypedValue, errorCode, errorText);
        typedParameter.LogParameterEvent(_className, nameof(GetErroredParamValue), $"erroredFloatValue", new KeyValuePair<string, object>("erroredFloatValue", erroredFloatValue));
        return erroredFloatValue;
    }

    private ParameterValueBase GetParameterValue(byte[] rawValue, AutodetectParameterModel typedParameter)
    {
        var dataLength = typedParameter.AutodetectConverterData.DataLength;
        typedParameter.LogParameterEvent(_className, nameof(GetParameterValue), "about switch param value", new KeyValuePair<string, object>("dataLength", dataLength));


        float floatValue;
        byte[] floatBytes;

        // BitConverter reads in the machine's byte order. On a little-endian machine the last
        // array element is the most significant byte, the one holding the sign and the top of the
        // exponent.
        switch (dataLength)
        {
            // Two bytes become the upper half of a 32-bit float, so the low 16 bits of the
            // mantissa are zero. On little-endian hardware, rawValue[1] holds the sign and
            // exponent.
            case 2:
                floatBytes = new byte[]
                             {
                                 0, 0, rawValue[0], rawValue[1]
                             };
                floatValue = BitConverter.ToSingle(floatBytes, 0);
                typedParameter.LogParameterEvent(_className, nameof(GetParameterValue), "single value is", new KeyValuePair<string, object>("singleValue", floatValue));
                var paramValue16To32In32 = new FloatParameterValue(floatValue, -1, string.Empty);
                return paramValue16To32In32;

            // Three bytes fill the upper three bytes of the float, so only the lowest mantissa
            // byte is zero.
            case 3:
                floatBytes = new byte[]
                             {
                                 0, rawValue[0], rawValue[1], rawValue[2]
                             };
                floatValue = BitConverter.ToSingle(floatBytes, 0);
                typedParameter.LogParameterEvent(_className, nameof(GetParameterValue), "single value is", new KeyValuePair<string, object>("singleValue", floatValue));
                var paramValue16To32In24 = new FloatParameterValue(floatValue, -1, string.Empty);
                return paramValue16To32In24;

            case 4:

                // NormalizeArray pads a shorter array with zeros at the front so that the bytes
                // are right-aligned. For example, {0xAA, 0xBB} becomes {0, 0, 0xAA, 0xBB}.
                if (rawValue.Length != 4)
                {
                    rawValue = NormalizeArray(rawValue);
                }

                if (IsMaxValue(rawValue))
                {
                    floatValue = float.MaxValue;
                }
                else if (IsMinValue(rawValue))
                {
                    floatValue = float.MinValue;
                }
                else
                {
                    floatValue = BitConverter.ToSingle(rawValue, 0);
                }
                typedParameter.LogParameterEvent(_className, nameof(GetParameterValue), "single value is", new KeyValuePair<string, object>("singleValue", floatValue));

                var paramValue32 = new FloatParameterValue(floatValue, -1, string.Empty);
                return paramValue32;
            // The first eight bytes are read as a double and returned as a DoubleParameterValue
            // rather than a float one. Convert's return type is ParameterValueBase, so it can
            // carry either.
            case 8:
                var doubleValue = BitConverter.ToDouble(rawValue, 0);
                typedParameter.LogParameterEvent(_className, nameof(GetParameterValue), "doubleValue value is", new KeyValuePair<string, object>("doubleValue", doubleValue));
                var paramValue64 = new DoubleParameterValue(doubleValue, -1, string.Empty);
                return paramValue64;
            // Any other length, such as 0, 1 or 5, throws InvalidAutodetectFloatValue carrying the
            // raw bytes.
            default:
                throw new InvalidAutodetectFloatValue(rawValue);
        }
    }
    /// <summary>
    /// Neighbouring floats near the extremes lie about 2e31 apart. This tolerance therefore matches
    /// only the exact bit pattern of float.MinValue, and the same holds for float.MaxValue below.
    /// </summary>
    private static bool IsMinValue(byte[] rawValue)
        => Math.Abs(float.MinValue - BitConverter.ToSingle(rawValue, 0)) < 0.000001;
    
    private static bool IsMaxValue(byte[] rawValue)
        => Math.Abs(float.MaxValue - BitConverter.ToSingle(rawValue, 0)) < 0.000001;

    private static byte[] NormalizeArray(IReadOnlyList<byte> array)
    {
        var result = new byte[4];
        for (var i = 0; i < array.Count; i++)
            result[result.Length - array.Count + i] = array[i];
        return result;
    }

    private bool IsErrorCode(byte[] rawValue, AutodetectParameterModel typedParameter)
        => GetErrorCode(rawValue, typedParameter) > -1;

    /// <summary>
    /// Precondition: DataLength is at least 1 and rawValue holds at least DataLength bytes.
    /// Otherwise the index below throws.
    /// </summary>
    private int GetErrorCode(byte[] rawValue, AutodetectParameterModel typedParameter)
    {
        var dataLength = typedParameter.AutodetectConverterData.DataLength;

        int errorCode;
        // The mask 240 keeps the top four bits, so the bytes 0xF0 to 0xFF (240 to 255) are error
        // codes and the byte value is the code. For example, 0xF5 gives 245, while 0x7F gives -1,
        // which means no error.
        if ((rawValue[dataLength - 1] & 240) == 240)
        {
            errorCode = rawValue[dataLength - 1];
        }
        else
        {
            errorCode = -1;
        }

        typedParameter.LogParameterEvent(_className, nameof(GetErrorCode), "Error code is", new KeyValuePair<string, object>("code", errorCode));
        return errorCode;
    }

    /// <summary>
    /// Converter data of another type yields an empty dictionary, so every code is given the text
    /// "Error N".
    /// </summary>
    private static AutodetectDecimalWithErrorCodeConverterData ErrorCodeConverterData(AutodetectParameterModel typedParameter)
        => typedParameter.AutodetectConverterData as AutodetectDecimalWithErrorCodeConverterData ??
           new AutodetectDecimalWithErrorCodeConverterData(string.Empty, 0);

    private static Dictionary<int, string> GetErrorsDictionary(AutodetectParameterModel typedParameter)
        => ErrorCodeConverterData(typedParameter).ErrorCodeStringCollection;
}
