/*
 * Creates NModbus4 masters: RTU over an open serial port (through SerialPortStreamResource) and
 * Modbus TCP over a connected TcpClient, each with the shared read and write timeouts.
 */
using System.IO.Ports;
using System.Net.Sockets;
using Timeout = GraphicsUtility.Common.Constants.Timeout;
using GraphicsUtility.Modbus.Models;
using Modbus.Device;

namespace GraphicsUtility.Modbus.Services;

public class ModbusService : IModbusService
{
    public IModbusMaster GetModbusCommunication(SerialPort serialPort)
    {
        var master = ModbusSerialMaster.CreateRtu(new SerialPortStreamResource(serialPort));
        master.Transport.ReadTimeout = master.Transport.WriteTimeout = Timeout.SerialReadTimeout;
        return master;
    }

    public IModbusMaster GetModbusCommunication(TcpClient tcpClient)
    {
        var master = ModbusIpMaster.CreateIp(tcpClient);
        master.Transport.ReadTimeout = master.Transport.WriteTimeout = Timeout.ModbusMasterTransportReadTimeout;
        return master;
    }
}
