/*
 * Abstract base for all devices: protocol tag, names, id and connection. CommunicationProtocol is
 * separate from the runtime subclass, and nothing here keeps the two in step. Id starts as
 * Guid.Empty and the connection starts as a serial one.
 */
using System;
using GraphicsUtility.Messages.ParameterMessage.Connection;

namespace GraphicsUtility.Messages.ParameterMessage.Common;

public abstract class DeviceDto
{
    public DeviceProtocolDto CommunicationProtocol { get; set; }
    public string DeviceName { get; set; } = string.Empty;
    public string UserDeviceName { get; set; }= string.Empty;
    public Guid  Id { get; set; } = Guid.Empty;
    public DeviceConnectionDto DeviceConnection { get; set; } = new SerialPortDeviceConnectionDto();
}

public enum DeviceProtocolDto
{
    Modbus,
    Hart,
    Jalmenex,
    Autodetect
}
