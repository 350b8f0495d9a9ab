/*
 * Stand-in for NModbus4's Modbus.Utility.ModbusUtility: the Modbus RTU CRC-16 (polynomial 0xA001,
 * initial value 0xFFFF), returned low byte first as it goes on the wire.
 */
namespace Modbus.Utility;

public static class ModbusUtility
{
    public static byte[] CalculateCrc(byte[] data) => CalculateCrc(data, 0, data.Length);

    public static byte[] CalculateCrc(byte[] data, int offset, int count)
    {
        ushort crc = 0xFFFF;
        for (var i = offset; i < offset + count; i++)
        {
            crc ^= data[i];
            for (var bit = 0; bit < 8; bit++)
            {
                crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
        }

        return [(byte)(crc & 0xFF), (byte)(crc >> 8)];
    }
}
