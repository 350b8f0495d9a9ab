/*
 * Serial connection settings, using the System.IO.Ports Parity and StopBits enums; ConnectionType
 * is not set here, but its zero default is Serial.
 */
using System.IO.Ports;

namespace GraphicsUtility.Messages.ParameterMessage.Connection;

public class SerialPortDeviceConnectionDto : DeviceConnectionDto
{
    public string SerialPort { get; set; } = string.Empty;
    public int BaudRate { get; set; }
    public Parity Parity { get; set; }
    
    public int DataBits { get; set; }
    
    public StopBits StopBits { get; set; }
}
