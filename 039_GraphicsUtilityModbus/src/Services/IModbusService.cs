/*
 * Declares how a Modbus master is obtained from an open serial port or from a TCP client.
 */
using System.IO.Ports;
using System.Net.Sockets;
using Modbus.Device;

namespace GraphicsUtility.Modbus.Services;

public interface IModbusService
{
    IModbusMaster GetModbusCommunication(SerialPort serialPort);
    IModbusMaster GetModbusCommunication(TcpClient tcpClient);
}
