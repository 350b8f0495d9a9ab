/*
 * Builds an IP address from the raw bytes taken in reverse order. Four bytes give IPv4 and sixteen
 * give IPv6; any other length makes IPAddress throw.
 */
using System.Net;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
namespace GraphicsUtility.Modbus.Services.Converters;

public class ModbusIpAddressConverter : ModbusConverterBase
{
    public ModbusIpAddressConverter()
        : base(ElementType.IpAddress)
    {
    }

    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        // Example: raw bytes 1, 0, 168, 192 become 192.168.0.1.
        byte[] reversedBytes = rawValue.Reverse().ToArray();

        IPAddress ipAddress = new IPAddress(reversedBytes);

        var value = new IpAddressParameterValue(ipAddress);

        return value;
    }
}
