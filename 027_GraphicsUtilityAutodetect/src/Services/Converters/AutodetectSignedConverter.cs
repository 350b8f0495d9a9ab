/*
 * Turns the raw bytes of a signed whole-number parameter into a LongParameterValue. The parameter
 * is obtained through GetTypedParameter, and its converter data's DataLength is passed to ToLong
 * as the size of the value.
 */
using System.Diagnostics;
using GraphicsUtility.Common;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Autodetect.Services.Converters;

[DebuggerDisplay("{GetType().Name} (для {SupportedParameterType})")]
public class AutodetectSignedConverter : AutodetectConverterBase
{
    public AutodetectSignedConverter() : base(ElementType.Signed)
    {
    }

    public override LongParameterValue Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        var typedParameter = GetTypedParameter(parameterModel);
        var typeSize = typedParameter.AutodetectConverterData.DataLength;
        var longValue = rawValue.ToLong(typeSize);
        var longParamValue = new LongParameterValue(longValue);
        return longParamValue;
    }
}
