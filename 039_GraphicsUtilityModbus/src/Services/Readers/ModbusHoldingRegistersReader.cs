/*
 * Reads a parameter's holding registers (function 3).
 */
using GraphicsUtility.Modbus.Models;
using Modbus.Device;

namespace GraphicsUtility.Modbus.Services.Readers;

public class ModbusHoldingRegistersReader() : ModbusRegistersReaderBase(ModbusReadCommand.ReadHoldingRegisters)
{
    /// <summary>
    /// Function 3: count is DataLength in 16-bit registers, so a 4-byte value needs DataLength 2;
    /// the base reorders words and bytes afterwards.
    /// </summary>
    protected override Task<ushort[]> ReadRegisters(IModbusMaster modbusMaster, byte slaveAddress, ushort modbusAddress, ushort count)
        => modbusMaster.ReadHoldingRegistersAsync(slaveAddress, modbusAddress, count);
}
