/*
 * Reads a parameter's discrete inputs (function 2).
 */
using GraphicsUtility.Modbus.Models;
using Modbus.Device;

namespace GraphicsUtility.Modbus.Services.Readers;

public class ModbusDiscreteInputsReader() : ModbusBitsReaderBase(ModbusReadCommand.ReadDiscreteInputs)
{
    /// <summary>
    /// Function 2: any exception from the master propagates to ModbusParameterValueResolver, which
    /// logs it and returns the parameter's default value as an error.
    /// </summary>
    protected override Task<bool[]> ReadBits(IModbusMaster modbusMaster, byte slaveAddress, ushort modbusAddress, ushort count)
        => modbusMaster.ReadInputsAsync(slaveAddress, modbusAddress, count);
}
