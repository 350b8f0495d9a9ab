/*
 * Holds one shared, read-only base DateTime for Modbus code.
 */
namespace GraphicsUtility.Modbus.Constatnts;

public static class ModbusConstants
{
    public static readonly DateTime BaseModbusDate = new(2000, 1, 1);
}
