/*
 * Extends the device model with the Modbus address the device answers at. GetTypedDevice builds
 * one with address 0, the Modbus broadcast address, when it is given a plain device model.
 */
using System.Net.Sockets;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Parameters;
using JetBrains.Annotations;

namespace GraphicsUtility.Autodetect.Models
{
    public class AutodetectDeviceModel : DeviceModel
    {
        public AutodetectDeviceModel(Guid id,
                                     string deviceName,
                                     string userDeviceName,
                                     byte modbusAddress)
        : base(id, deviceName, userDeviceName)
        {
            ModbusAddress = modbusAddress;
        }

        public byte ModbusAddress { get; init; }
    }
}
