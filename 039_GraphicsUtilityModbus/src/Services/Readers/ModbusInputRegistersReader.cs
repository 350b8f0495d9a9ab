/*
 * Reads a parameter's input registers (function 4).
 */
using GraphicsUtility.Modbus.Models;
using Modbus.Device;

namespace GraphicsUtility.Modbus.Services.Readers;

public class ModbusInputRegistersReader() : ModbusRegistersReaderBase(ModbusReadCommand.ReadInputRegisters)
{
    /// <summary>
    /// Function 4: only the master call differs from the holding registers reader; this reader is
    /// picked when the parameter's ModbusReadCommand is ReadInputRegisters.
    /// </summary>
    protected override Task<ushort[]> ReadRegisters(IModbusMaster modbusMaster, byte slaveAddress, ushort modbusAddress, ushort count)
        => modbusMaster.ReadInputRegistersAsync(slaveAddress, modbusAddress, count);
}
