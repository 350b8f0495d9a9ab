/*
 * Device model that adds a one-byte Modbus address, set only at initialisation, to the common
 * device data.
 */
using GraphicsUtility.Models.Device;

namespace GraphicsUtility.Modbus.Models;

public class ModbusDeviceModel : DeviceModel
{
    public byte ModbusAddress { get; init; }

    public ModbusDeviceModel(Guid id, string deviceName, string userDeviceName) 
        : base(id, deviceName, userDeviceName)
    {
    }
}
