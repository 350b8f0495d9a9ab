/*
 * Turns IP address parameter values into display text in standard notation, and into a number
 * taken from the first address byte. Values of any other class give 0 or empty text.
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Services.Parameter.ParameterDisplayValueResolvers;

public class IpAddrParameterDisplayValueResolver : ParameterDisplayValueResolverBase, IParameterDisplayValueResolver
{
    public IpAddrParameterDisplayValueResolver() : base(ElementType.IpAddress)
    {
    }

    public double GetDouble(ParameterValueBase parameterValueBase)
    {
        double resultValue = 0;
        if (parameterValueBase is not IpAddressParameterValue ipAddressParameterValue)
        {
            return resultValue;
        }

        // GetAddressBytes returns the bytes in network order, so an address whose first octet is
        // 10 gives 10, and the remaining bytes are dropped.
        var bytes = ipAddressParameterValue.GetValue().GetAddressBytes();
        var zero = bytes[0];
        resultValue = zero;
        return resultValue;
    }

    public string GetString(ParameterValueBase parameterValueBase)
    {
        if (parameterValueBase is IpAddressParameterValue ipAddressParameterValue)
        {
            // IPAddress.ToString gives dotted notation for IPv4 and colon-hex notation for IPv6.
            return ipAddressParameterValue.GetValue().ToString();
        }

        return string.Empty;
    }
}
