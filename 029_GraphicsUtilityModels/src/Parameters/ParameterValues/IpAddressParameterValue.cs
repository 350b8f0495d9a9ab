/*
 * Holds an IP address as its text form; GetValue parses that text back into a new IPAddress on
 * every call, and GetString returns the text.
 */
using System.Net;

namespace GraphicsUtility.Models.Parameters.ParameterValues;

public class IpAddressParameterValue : ParameterValueBase, IStringValue
{
    public IpAddressParameterValue(IPAddress value) : base(value)
    {
        TypedValue = value.ToString();
    }

    public string TypedValue { get; }

    public IPAddress GetValue()
    {
        return IPAddress.Parse(TypedValue);
    }

    public string GetString()
    {
        return TypedValue.ToString();
    }
}
