/*
 * Contract for reading raw bytes of one register kind, where CanReadForParameter says whether a
 * reader fits a parameter.
 */
using GraphicsUtility.Modbus.Models;
using Modbus.Device;

namespace GraphicsUtility.Modbus.Services.Readers;

public interface IModbusReader
{
    /// <summary>
    /// The two flags select word order and byte order for the returned bytes.
    /// </summary>
    Task<byte[]> ReadData(IModbusMaster modbusMaster, byte slaveAddress, ushort modbusAddress, ushort dataLength,
        bool IsLittleEndianWords, bool IsLittleEndian);

    bool CanReadForParameter(ModbusParameterModel modbusParam);
}
