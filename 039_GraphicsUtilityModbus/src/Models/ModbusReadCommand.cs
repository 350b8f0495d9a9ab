/*
 * Names the four Modbus read operations, one for each register kind.
 */
namespace GraphicsUtility.Modbus.Models;

public enum ModbusReadCommand
{
    ReadCoil,
    ReadDiscreteInputs,
    ReadHoldingRegisters,
    ReadInputRegisters,
}
