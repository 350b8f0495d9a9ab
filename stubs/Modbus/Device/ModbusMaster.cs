/*
 * Stand-in for NModbus4's Modbus.Device.ModbusMaster: builds the request PDUs of the standard
 * functions (1, 2, 3, 4, 5, 6, 15, 16), sends them through its transport and decodes the replies.
 * The Task forms run the blocking call on the thread pool, as NModbus4 does.
 */
using Modbus.IO;

namespace Modbus.Device;

/// <summary>
/// Builds request PDUs for the standard reads and writes and sends each one through
/// Transport.UnicastMessage. No method here checks numberOfPoints or the data length, unlike
/// NModbus4, which throws ArgumentException for counts outside the Modbus limits, such as more than
/// 125 registers in one read.
/// </summary>
public abstract class ModbusMaster : IModbusMaster
{
    private protected ModbusMaster(ModbusTransport transport)
    {
        Transport = transport;
    }

    public ModbusTransport Transport { get; }

    public bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        => ReadBits(slaveAddress, 1, startAddress, numberOfPoints);

    public Task<bool[]> ReadCoilsAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        => Task.Run(() => ReadCoils(slaveAddress, startAddress, numberOfPoints));

    public bool[] ReadInputs(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        => ReadBits(slaveAddress, 2, startAddress, numberOfPoints);

    public Task<bool[]> ReadInputsAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        => Task.Run(() => ReadInputs(slaveAddress, startAddress, numberOfPoints));

    public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        => ReadRegisters(slaveAddress, 3, startAddress, numberOfPoints);

    public Task<ushort[]> ReadHoldingRegistersAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        => Task.Run(() => ReadHoldingRegisters(slaveAddress, startAddress, numberOfPoints));

    public ushort[] ReadInputRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        => ReadRegisters(slaveAddress, 4, startAddress, numberOfPoints);

    public Task<ushort[]> ReadInputRegistersAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        => Task.Run(() => ReadInputRegisters(slaveAddress, startAddress, numberOfPoints));

    public void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value)
        => Transport.UnicastMessage(slaveAddress, Pdu(5, coilAddress, value ? (ushort)0xFF00 : (ushort)0));

    public Task WriteSingleCoilAsync(byte slaveAddress, ushort coilAddress, bool value)
        => Task.Run(() => WriteSingleCoil(slaveAddress, coilAddress, value));

    public void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value)
        => Transport.UnicastMessage(slaveAddress, Pdu(6, registerAddress, value));

    public Task WriteSingleRegisterAsync(byte slaveAddress, ushort registerAddress, ushort value)
        => Task.Run(() => WriteSingleRegister(slaveAddress, registerAddress, value));

    public void WriteMultipleCoils(byte slaveAddress, ushort startAddress, bool[] data)
    {
        // A null data array fails here with NullReferenceException, unlike NModbus4, which throws
        // ArgumentNullException before anything is sent.
        var packed = new byte[(data.Length + 7) / 8];
        for (var i = 0; i < data.Length; i++)
        {
            if (data[i])
            {
                packed[i / 8] |= (byte)(1 << (i % 8));
            }
        }

        Transport.UnicastMessage(slaveAddress, [.. Pdu(15, startAddress, (ushort)data.Length), (byte)packed.Length, .. packed]);
    }

    public Task WriteMultipleCoilsAsync(byte slaveAddress, ushort startAddress, bool[] data)
        => Task.Run(() => WriteMultipleCoils(slaveAddress, startAddress, data));

    public void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data)
    {
        var values = data.SelectMany(v => new[] { (byte)(v >> 8), (byte)v }).ToArray();
        Transport.UnicastMessage(slaveAddress, [.. Pdu(16, startAddress, (ushort)data.Length), (byte)values.Length, .. values]);
    }

    public Task WriteMultipleRegistersAsync(byte slaveAddress, ushort startAddress, ushort[] data)
        => Task.Run(() => WriteMultipleRegisters(slaveAddress, startAddress, data));

    public void Dispose() => Transport.Dispose();

    private bool[] ReadBits(byte slaveAddress, byte functionCode, ushort startAddress, ushort numberOfPoints)
    {
        var reply = Transport.UnicastMessage(slaveAddress, Pdu(functionCode, startAddress, numberOfPoints));
        CheckByteCount(reply, (numberOfPoints + 7) / 8);
        var bits = new bool[numberOfPoints];
        for (var i = 0; i < numberOfPoints; i++)
        {
            bits[i] = (reply[2 + i / 8] & (1 << (i % 8))) != 0;
        }

        return bits;
    }

    private ushort[] ReadRegisters(byte slaveAddress, byte functionCode, ushort startAddress, ushort numberOfPoints)
    {
        var reply = Transport.UnicastMessage(slaveAddress, Pdu(functionCode, startAddress, numberOfPoints));
        CheckByteCount(reply, numberOfPoints * 2);
        var registers = new ushort[numberOfPoints];
        for (var i = 0; i < numberOfPoints; i++)
        {
            registers[i] = (ushort)((reply[2 + 2 * i] << 8) | reply[3 + 2 * i]);
        }

        return registers;
    }

    private static void CheckByteCount(byte[] reply, int expected)
    {
        if (reply.Length < 2 || reply[1] != expected || reply.Length != expected + 2)
        {
            throw new IOException($"Reply carries {(reply.Length > 1 ? reply[1] : 0)} data bytes; expected {expected}.");
        }
    }

    /// <summary>Function code followed by two big-endian 16-bit fields.</summary>
    private static byte[] Pdu(byte functionCode, ushort first, ushort second)
        => [functionCode, (byte)(first >> 8), (byte)first, (byte)(second >> 8), (byte)second];
}
