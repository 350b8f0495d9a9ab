/*
 * Stand-in for NModbus4's Modbus.Device.ModbusIpMaster: a master speaking Modbus TCP (MBAP header)
 * over a connected TcpClient or another stream resource.
 */
using System.Net.Sockets;
using Modbus.IO;

namespace Modbus.Device;

public class ModbusIpMaster : ModbusMaster
{
    private ModbusIpMaster(ModbusTransport transport) : base(transport)
    {
    }

    public static ModbusIpMaster CreateIp(TcpClient tcpClient)
        => CreateIp(new TcpClientAdapter(tcpClient));

    public static ModbusIpMaster CreateIp(IStreamResource streamResource)
        => new(new ModbusIpTransport(streamResource));
}
