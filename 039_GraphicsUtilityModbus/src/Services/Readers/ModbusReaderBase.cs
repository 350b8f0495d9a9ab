/*
 * Base of the four readers: each serves one read command. Register readers return the registers'
 * bytes lowest first (as the converters expect), swapping the register pairs unless the device
 * sends the low word first, and the bytes inside each register when the device sends them low
 * byte first. Bit readers pack coils or inputs eight to a byte, the first bit lowest.
 */
using GraphicsUtility.Modbus.Extensions;
using GraphicsUtility.Modbus.Models;
using Modbus.Device;

namespace GraphicsUtility.Modbus.Services.Readers;

public abstract class ModbusReaderBase(ModbusReadCommand readCommand) : IModbusReader
{
    public bool CanReadForParameter(ModbusParameterModel modbusParam) => modbusParam.ModbusReadCommand == readCommand;

    public abstract Task<byte[]> ReadData(IModbusMaster modbusMaster, byte slaveAddress, ushort modbusAddress,
        ushort dataLength, bool IsLittleEndianWords, bool IsLittleEndian);
}

public abstract class ModbusRegistersReaderBase(ModbusReadCommand readCommand) : ModbusReaderBase(readCommand)
{
    public override async Task<byte[]> ReadData(IModbusMaster modbusMaster, byte slaveAddress, ushort modbusAddress,
        ushort dataLength, bool IsLittleEndianWords, bool IsLittleEndian)
    {
        var registers = await ReadRegisters(modbusMaster, slaveAddress, modbusAddress, dataLength);

        if (!IsLittleEndianWords)
        {
            ModbusExtensions.WordSwap(registers);
        }

        var bytes = registers.FromModbusUshorts();

        return IsLittleEndian ? bytes.ModbusByteSwapping() : bytes;
    }

    protected abstract Task<ushort[]> ReadRegisters(IModbusMaster modbusMaster, byte slaveAddress, ushort modbusAddress, ushort count);
}

public abstract class ModbusBitsReaderBase(ModbusReadCommand readCommand) : ModbusReaderBase(readCommand)
{
    public override async Task<byte[]> ReadData(IModbusMaster modbusMaster, byte slaveAddress, ushort modbusAddress,
        ushort dataLength, bool IsLittleEndianWords, bool IsLittleEndian)
    {
        var bits = await ReadBits(modbusMaster, slaveAddress, modbusAddress, dataLength);

        var bytes = new byte[(bits.Length + 7) / 8];
        for (var i = 0; i < bits.Length; i++)
        {
            if (bits[i])
            {
                bytes[i / 8] |= (byte)(1 << (i % 8));
            }
        }

        return bytes;
    }

    protected abstract Task<bool[]> ReadBits(IModbusMaster modbusMaster, byte slaveAddress, ushort modbusAddress, ushort count);
}
