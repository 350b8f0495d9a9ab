/*
 * Prepares byte data for 16-bit registers, either by swapping the two bytes inside each pair or by
 * packing bytes into ushort values and back through BitConverter, which uses the machine's byte
 * order. Odd-length byte input gets one zero byte appended so that every byte has a partner.
 */
using System;
using System.Linq;

namespace CommonMxCommunication.ExtensionMethods
{
    public static class ModbusExtensions
    {
        /// <summary>
        /// Converts multiword value to modbus form where values is consistently from smallest to biggest
        /// not a bitwise swap
        /// </summary>
        public static byte[] ModbusByteSwapping(this byte[] value)
        {
            // Padding builds a new array, but even-length input is swapped in place and returned,
            // so the caller's array changes. For example, {1,2,3} becomes {2,1,0,3}.
            if (value.Length % 2 != 0)
            {
                var toList = value.ToList();
                toList.Add(0);
                value = toList.ToArray();
            }
            for (var i = 0; i < value.Length; i += 2)
            {
                var temp = value[i];
                value[i] = value[i + 1];
                value[i + 1] = temp;
            }
            return value;
        }

        public static ushort[] ToModbusUshorts(this byte[] value)
        {
            if (value.Length % 2 != 0)
            {
                value = value.Concat(new byte[1]).ToArray();
            }
            var result = new ushort[value.Length/2];
            for (var counter = 0; counter < result.Length; counter++)
            {
                // Register k takes bytes 2k and 2k+1; on a little-endian machine {0x01,0x02} gives
                // 0x0201.
                var num = BitConverter.ToUInt16(value, counter*2);
                result[counter] = num;
            }
            return result;
        }

        public static byte[] FromModbusUshorts(this ushort[] value)
        {
            // Each register's two bytes are appended in BitConverter order, and the array is
            // rebuilt on every pass.
            var result = new byte[0];
            for (var counter = 0; counter < value.Length; counter++)
            {
                result =
                    result.Concat(BitConverter.GetBytes(value[counter]))
                          .ToArray();
            }
            return result;
        }

        private static void WordSwap(ushort[] registers)
        {
            // Zero or one register is left unchanged. Any other odd count throws, because
            // registers are swapped in place in pairs.
            if (registers.Length == 0 || registers.Length == 1)
                return;
            if (registers.Length%2 != 0)
                throw new ArgumentException("The number of registers is not a multiple of 2");

            for (var i = 0; i < registers.Length; i += 2)
            {
                var temp = registers[i];
                registers[i] = registers[i + 1];
                registers[i + 1] = temp;
            }
        }
    }
}
