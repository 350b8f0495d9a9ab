/*
 * TCP connection adding a port; ConnectionType still defaults to Serial unless it is set.
 */
namespace GraphicsUtility.Messages.ParameterMessage.Connection;

public class TcpDeviceConnectionDto : DeviceConnectionDto
{
    public int Port { get; set; }
}
