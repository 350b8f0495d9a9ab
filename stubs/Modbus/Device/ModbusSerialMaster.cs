/*
 * Stand-in for NModbus4's Modbus.Device.ModbusSerialMaster: a master speaking Modbus RTU over a
 * stream resource (serial port, pty).
 */
using Modbus.IO;

namespace Modbus.Device;

public class ModbusSerialMaster : ModbusMaster
{
    private ModbusSerialMaster(ModbusTransport transport) : base(transport)
    {
    }

    public static ModbusSerialMaster CreateRtu(IStreamResource streamResource)
        => new(new ModbusRtuTransport(streamResource));
}
