/*
 * Turns the raw bytes into an IPAddress after reversing their order, so the last byte read becomes
 * the first octet: bytes 1, 0, 168, 192 give 192.168.0.1. IPAddress accepts four or sixteen bytes
 * and throws for any other length. The parameter model is not read.
 */
using System.Diagnostics;
using System.Net;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Autodetect.Services.Converters;

[DebuggerDisplay("{GetType().Name} (для {SupportedParameterType})")]
public class AutodetectIpAddressConverter : AutodetectConverterBase
{
    public AutodetectIpAddressConverter() : base(ElementType.IpAddress)
    {
    }

    public override IpAddressParameterValue Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        var address = new IPAddress(rawValue.Reverse().ToArray());
        var value = new IpAddressParameterValue(address);
        return value;
    }
}
