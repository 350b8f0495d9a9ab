/*
 * Reads the raw bytes as an unsigned count of seconds and wraps it as a TimeSpan in a
 * TimeParameterValue, so 3600 gives one hour. TimeSpan.FromSeconds throws OverflowException when
 * the count exceeds the TimeSpan range.
 */
using System.Diagnostics;
using GraphicsUtility.Common;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Autodetect.Services.Converters;

[DebuggerDisplay("{GetType().Name} (для {SupportedParameterType})")]
public class AutodetectTimeConverter : AutodetectConverterBase
{
    public AutodetectTimeConverter() : base(ElementType.Time)
    {
    }

    public override TimeParameterValue Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        var seconds = ByteExtensions.ToUlong(rawValue);
        var ts = TimeSpan.FromSeconds(seconds);
        var value = new TimeParameterValue(ts);
        return value;
    }
}
