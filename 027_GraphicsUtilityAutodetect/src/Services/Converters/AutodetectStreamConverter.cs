/*
 * Turns the raw bytes into a StreamParameterValue holding their hexadecimal text as written by
 * BitConverter.ToString, with pairs joined by hyphens. For example, 0x0A, 0xFF gives "0A-FF", and
 * an empty array gives an empty string.
 */
using System.Diagnostics;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Autodetect.Services.Converters;

[DebuggerDisplay("{GetType().Name} (для {SupportedParameterType})")]
public class AutodetectStreamConverter : AutodetectConverterBase
{
    public AutodetectStreamConverter() : base(ElementType.Stream)
    {
    }

    public override StreamParameterValue Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        var value = BitConverter.ToString(rawValue);
        var param = new StreamParameterValue(value);
        return param;
    }
}
