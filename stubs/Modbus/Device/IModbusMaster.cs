/*
 * Stand-in for NModbus4's Modbus.Device.IModbusMaster: reads and writes of coils, discrete inputs,
 * holding and input registers, each in a blocking and a Task form.
 */
using Modbus.IO;

namespace Modbus.Device;

/// <summary>
/// Declares the blocking and Task forms of eight standard reads and writes, plus Transport.
/// NModbus4's interface also declares ReadWriteMultipleRegisters and ExecuteCustomMessage, which
/// this stub lacks.
/// </summary>
public interface IModbusMaster : IDisposable
{
    ModbusTransport Transport { get; }

    bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
    Task<bool[]> ReadCoilsAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints);

    bool[] ReadInputs(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
    Task<bool[]> ReadInputsAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints);

    ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
    Task<ushort[]> ReadHoldingRegistersAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints);

    ushort[] ReadInputRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
    Task<ushort[]> ReadInputRegistersAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints);

    void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value);
    Task WriteSingleCoilAsync(byte slaveAddress, ushort coilAddress, bool value);

    void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value);
    Task WriteSingleRegisterAsync(byte slaveAddress, ushort registerAddress, ushort value);

    void WriteMultipleCoils(byte slaveAddress, ushort startAddress, bool[] data);
    Task WriteMultipleCoilsAsync(byte slaveAddress, ushort startAddress, bool[] data);

    void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data);
    Task WriteMultipleRegistersAsync(byte slaveAddress, ushort startAddress, ushort[] data);
}
