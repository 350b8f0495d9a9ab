/*
 * Base for holding and input registers. Subclasses move ushort registers to and from the device,
 * and these two helpers translate them to and from the converter's lowest-byte-first arrays. Both
 * helpers read the same endianness flags and DataLength from the shared base. When the array holds
 * exactly two bytes per register, each helper undoes the other.
 */
using System.Linq;
using System.Runtime.Serialization;
using Jalmenex.Common.ModbusConfigurations.Converters;

namespace Jalmenex.Common.ModbusConfigurations.Communications
{
    /// <summary>
    /// Common part of the 16-bit register communications: turns registers into the converter's
    /// little-endian bytes and back. IsLittleEndianWords puts the least significant register first;
    /// IsLittleEndian swaps the two bytes inside each register.
    /// </summary>
    [DataContract]
    public abstract class ModbusRegistersCommunication : ModbusParameterCommunication
    {
        protected ModbusRegistersCommunication(string name, object id, ushort? modbusAddress, uint dataLength,
            int identityHash, IModbusValueConverter converter, bool isLittleEndian, bool isLittleEndianWords)
            : base(name, id, modbusAddress, dataLength, identityHash, converter, isLittleEndian, isLittleEndianWords)
        {
        }

        protected byte[] RegistersToBytes(ushort[] registers)
        {
            // Example with both flags false: registers 0x1234, 0x5678 are reversed to 0x5678,
            // 0x1234 and become bytes 78 56 34 12.
            var words = IsLittleEndianWords ? registers : registers.Reverse().ToArray();
            return words.SelectMany(word => IsLittleEndian
                ? new[] {(byte) (word >> 8), (byte) word}
                : new[] {(byte) word, (byte) (word >> 8)}).ToArray();
        }

        protected ushort[] BytesToRegisters(byte[] bytes)
        {
            // The register count follows DataLength, not the byte count. Missing bytes become
            // zero, and bytes beyond 2*DataLength are dropped.
            var words = new ushort[DataLength];
            for (var i = 0; i < words.Length; i++)
            {
                var lo = 2 * i < bytes.Length ? bytes[2 * i] : (byte) 0;
                var hi = 2 * i + 1 < bytes.Length ? bytes[2 * i + 1] : (byte) 0;
                words[i] = IsLittleEndian ? (ushort) (lo << 8 | hi) : (ushort) (hi << 8 | lo);
            }
            return IsLittleEndianWords ? words : words.Reverse().ToArray();
        }
    }
}
