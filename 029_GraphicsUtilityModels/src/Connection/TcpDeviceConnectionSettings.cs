/*
 * TCP link settings; Port stays zero unless set at initialization.
 */
namespace GraphicsUtility.Models.Connection;

public class TcpDeviceConnectionSettings(string address) : DeviceConnectionSettingsBase(ConnectionType.Tcp, address)
{
    public int Port { get; init; }
}
