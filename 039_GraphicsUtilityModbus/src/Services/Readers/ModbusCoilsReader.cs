/*
 * Reads a parameter's coils (function 1).
 */
using GraphicsUtility.Modbus.Models;
using Modbus.Device;

namespace GraphicsUtility.Modbus.Services.Readers;

public class ModbusCoilsReader() : ModbusBitsReaderBase(ModbusReadCommand.ReadCoil)
{
    /// <summary>
    /// Function 1: count is the parameter's DataLength in bits, which ModbusBitsReaderBase then
    /// packs eight to a byte.
    /// </summary>
    protected override Task<bool[]> ReadBits(IModbusMaster modbusMaster, byte slaveAddress, ushort modbusAddress, ushort count)
        => modbusMaster.ReadCoilsAsync(slaveAddress, modbusAddress, count);
}
