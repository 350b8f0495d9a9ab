/*
 * Turns the raw bytes of a fixed-point parameter into a FixPointParameterValue. The bytes are read
 * as a whole number of the configured data length, and the point position from the parameter's
 * converter data is attached unchanged.
 */
using System.Diagnostics;
using GraphicsUtility.Autodetect.Models.ConverterData;
using GraphicsUtility.Common;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Autodetect.Services.Converters;

[DebuggerDisplay("{GetType().Name} (для {SupportedParameterType})")]
public class AutodetectFixPointConverter : AutodetectConverterBase
{
    public AutodetectFixPointConverter() : base(ElementType.FixPoint)
    {
    }

    public override FixPointParameterValue Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        var converterData = GetConverterData(parameterModel);
        var longValue = rawValue.ToLong(converterData.DataLength);

        var paramValue = new FixPointParameterValue(longValue, converterData.PointPosition);
        return paramValue;
    }


    private AutodetectFixPointConverterData GetConverterData(ParameterModel parameterModel)
    {
        var typedParameter = GetTypedParameter(parameterModel);
        // A parameter whose converter data is missing or of another type gets this fallback. Its
        // own length is then ignored: 0 is passed to ToLong and the point position is 0.
        AutodetectFixPointConverterData converterData = typedParameter.AutodetectConverterData as AutodetectFixPointConverterData ??
                                     new AutodetectFixPointConverterData(string.Empty, 0)
                                     {
                                         PointPosition = 0
                                     };
        return converterData;
    }
}
