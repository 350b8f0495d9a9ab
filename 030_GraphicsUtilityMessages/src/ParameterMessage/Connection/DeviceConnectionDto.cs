/*
 * Base device connection: the link kind plus an address string, empty by default.
 */
namespace GraphicsUtility.Messages.ParameterMessage.Connection;

public class DeviceConnectionDto
{
    public ConnectionTypeDto ConnectionType { get; set; }
    public string Address { get; set; } = string.Empty;
}
