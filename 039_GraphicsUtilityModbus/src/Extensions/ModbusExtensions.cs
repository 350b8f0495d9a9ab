/*
 * Byte and register reordering helpers for Modbus data. WordSwap exchanges paired 16-bit registers
 * in place, FromModbusUshorts flattens registers to bytes, and ModbusByteSwapping swaps the two
 * bytes inside each 16-bit word.
 */
namespace GraphicsUtility.Modbus.Extensions;

public static class ModbusExtensions
{
    public static void WordSwap(ushort[] registers)
    {
        // Fewer than two registers are left unchanged; an odd count of three or more throws.
        if (registers.Length < 2)
        {
            return;
        }

        if (registers.Length % 2 != 0)
        {
            throw new ArgumentException("The number of registers is not a multiple of 2");
        }

        // Swaps each pair in place, so registers A, B, C, D become B, A, D, C.
        for (int i = 0; i < registers.Length; i += 2)
        {
            var temporaryValue = registers[i];
            registers[i] = registers[i + 1];
            registers[i + 1] = temporaryValue;
        }
    }

    public static byte[] FromModbusUshorts(this ushort[] value)
    {
        var byteValue = Array.Empty<byte>();
        
        for (int i = 0; i < value?.Length; i++)
        {
            // Each ushort gives two bytes in the platform's order, so 0x1234 gives 0x34, 0x12 on a
            // little-endian machine; a null array yields an empty result.
            byteValue = byteValue.Concat(BitConverter.GetBytes(value![i])).ToArray();
        }

        return byteValue;
    }

    public static byte[] ModbusByteSwapping(this byte[] value)
    {
        // Odd input is padded with a zero in a new array, leaving the caller's array untouched;
        // even input is swapped in place and returned.
        if (value.Length % 2 != 0)
        {
            var listValue = value.ToList();
            
            listValue.Add(0);
            
            value = listValue.ToArray();
        }
        
        // Example: 1, 2, 3 is padded to 1, 2, 3, 0 and becomes 2, 1, 0, 3.
        for (int i = 0; i < value.Length; i += 2)
        {
            var nextByte = value[i];

            value[i] = value[i + 1];
            
            value[i + 1] = nextByte;
        }
        
        return value;
    }
}
