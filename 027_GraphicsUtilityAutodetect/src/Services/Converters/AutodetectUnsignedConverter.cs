/*
 * Reads the raw bytes as an unsigned whole number and wraps it in a UlongParameterValue. No data
 * length is passed and the parameter model is never read, so the byte count alone decides the
 * value.
 */
using System.Diagnostics;
using GraphicsUtility.Common;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Autodetect.Services.Converters;

[DebuggerDisplay("{GetType().Name} (для {SupportedParameterType})")]
public class AutodetectUnsignedConverter : AutodetectConverterBase
{
    public AutodetectUnsignedConverter() : base(ElementType.Unsigned)
    {
    }

    public override UlongParameterValue Convert(byte[] rawValue, ParameterModel parameterModel)
    {

        var unsignedValue = rawValue.ToUlong();
        var longParamValue = new UlongParameterValue(unsignedValue);
        return longParamValue;
    }
}
