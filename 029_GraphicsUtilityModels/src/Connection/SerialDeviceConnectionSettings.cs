/*
 * Serial link settings; unset fields stay at zero or None, so callers fill them through an object
 * initializer.
 */
using System.IO.Ports;

namespace GraphicsUtility.Models.Connection;

public class SerialDeviceConnectionSettings(string address) : DeviceConnectionSettingsBase(ConnectionType.Serial, address)
{
    public string SerialPort { get; init; } = string.Empty;
    public int BaudRate { get; init; } = 0;
    public Parity Parity { get; init; } = Parity.None;
    public int DataBits { get; init; } = 0;
    public StopBits StopBits { get; init; } = StopBits.None;
}
