/*
 * Stand-in device: answers one Modbus request PDU from the register table. Functions 1-6, 15 and
 * 16; an address outside the table gives exception 2 (illegal data address), another function
 * exception 1 (illegal function), a bad quantity exception 3.
 */
namespace ModbusDevice;

public class ModbusSlave(RegisterTable table, byte slaveAddress)
{
    public byte SlaveAddress { get; } = slaveAddress;

    private readonly object _sync = new();

    public virtual byte[] Process(byte[] pdu)
    {
        lock (_sync)
        {
            var fc = pdu[0];
            try
            {
                return fc switch
                {
                    1 => ReadBits(pdu, table.Coils),
                    2 => ReadBits(pdu, table.DiscreteInputs),
                    3 => ReadRegisters(pdu, table.HoldingRegisters),
                    4 => ReadRegisters(pdu, table.InputRegisters),
                    5 => WriteSingleCoil(pdu),
                    6 => WriteSingleRegister(pdu),
                    15 => WriteMultipleCoils(pdu),
                    16 => WriteMultipleRegisters(pdu),
                    20 => FileRecords.Read(table.Files, pdu),
                    21 => FileRecords.Write(table.Files, pdu),
                    _ => Exception(fc, 1)
                };
            }
            catch (ModbusError e)
            {
                return Exception(fc, e.Code);
            }
            catch (IndexOutOfRangeException)
            {
                return Exception(fc, 3);
            }
        }
    }

    private static byte[] Exception(byte fc, byte code) => [(byte)(fc | 0x80), code];

    private static ushort Word(byte[] pdu, int offset) => (ushort)((pdu[offset] << 8) | pdu[offset + 1]);

    private static byte[] ReadBits(byte[] pdu, Dictionary<ushort, bool> bits)
    {
        var start = Word(pdu, 1);
        var count = Word(pdu, 3);
        if (count is 0 or > 2000)
        {
            throw new ModbusError(3);
        }

        var packed = new byte[(count + 7) / 8];
        for (var i = 0; i < count; i++)
        {
            if (!bits.TryGetValue((ushort)(start + i), out var bit))
            {
                throw new ModbusError(2);
            }

            if (bit)
            {
                packed[i / 8] |= (byte)(1 << (i % 8));
            }
        }

        return [pdu[0], (byte)packed.Length, .. packed];
    }

    private static byte[] ReadRegisters(byte[] pdu, Dictionary<ushort, ushort> registers)
    {
        var start = Word(pdu, 1);
        var count = Word(pdu, 3);
        if (count is 0 or > 125)
        {
            throw new ModbusError(3);
        }

        var data = new List<byte> { pdu[0], (byte)(count * 2) };
        for (var i = 0; i < count; i++)
        {
            if (!registers.TryGetValue((ushort)(start + i), out var value))
            {
                throw new ModbusError(2);
            }

            data.Add((byte)(value >> 8));
            data.Add((byte)value);
        }

        return data.ToArray();
    }

    private byte[] WriteSingleCoil(byte[] pdu)
    {
        CheckExists(table.Coils, Word(pdu, 1), 1);
        // Any value other than 0xFF00 switches the coil off here, while a standard Modbus device
        // answers exception 3 to any value other than 0xFF00 or 0x0000.
        table.Coils[Word(pdu, 1)] = Word(pdu, 3) == 0xFF00;
        return pdu[..5];
    }

    private byte[] WriteSingleRegister(byte[] pdu)
    {
        CheckExists(table.HoldingRegisters, Word(pdu, 1), 1);
        table.HoldingRegisters[Word(pdu, 1)] = Word(pdu, 3);
        return pdu[..5];
    }

    private byte[] WriteMultipleCoils(byte[] pdu)
    {
        var start = Word(pdu, 1);
        var count = Word(pdu, 3);
        // The quantity and byte count are not checked here, unlike a standard device, which
        // answers exception 3 outside 1 to 1968 coils.
        CheckExists(table.Coils, start, count);
        for (var i = 0; i < count; i++)
        {
            table.Coils[(ushort)(start + i)] = (pdu[6 + i / 8] & (1 << (i % 8))) != 0;
        }

        return pdu[..5];
    }

    private byte[] WriteMultipleRegisters(byte[] pdu)
    {
        var start = Word(pdu, 1);
        var count = Word(pdu, 3);
        // The quantity is not checked here either, where a standard device answers exception 3
        // outside 1 to 123 registers.
        CheckExists(table.HoldingRegisters, start, count);
        for (var i = 0; i < count; i++)
        {
            table.HoldingRegisters[(ushort)(start + i)] = Word(pdu, 6 + 2 * i);
        }

        return pdu[..5];
    }

    private static void CheckExists<T>(Dictionary<ushort, T> area, ushort start, int count)
    {
        for (var i = 0; i < count; i++)
        {
            if (!area.ContainsKey((ushort)(start + i)))
            {
                throw new ModbusError(2);
            }
        }
    }

    private class ModbusError(byte code) : Exception
    {
        public byte Code { get; } = code;
    }
}
