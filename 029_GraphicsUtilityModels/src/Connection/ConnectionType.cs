/*
 * Transport kinds, and a settings base pairing one kind with an address string.
 */
namespace GraphicsUtility.Models.Connection;

public enum ConnectionType
{
    Serial,
    Tcp,
    Archive,
}

public class DeviceConnectionSettingsBase(ConnectionType type, string address)
{
    public string Address { get; } = address;
    public ConnectionType ConnectionType { get; } = type;
}
