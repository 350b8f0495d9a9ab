/*
 * Helpers that pull Modbus details out of a generic device model. Where they can, they fall back
 * to empty values instead of throwing for mismatched types.
 */
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Connection;
using System.Net;
using GraphicsUtility.Modbus.Models;

namespace GraphicsUtility.Modbus.Extensions;

internal static class DeviceExtensions
{
    internal static ModbusDeviceModel GetTypedModbusDevice(this DeviceModel device)
    {
        // Any other device type, or null, yields a fresh placeholder with an empty id and address
        // 0.
        if (device is not ModbusDeviceModel typedDevice)
        {
            typedDevice = new ModbusDeviceModel(Guid.Empty, string.Empty, string.Empty)
            {
                ModbusAddress = 0,
            };
        }

        return typedDevice;
    }

    internal static int GetPort(this DeviceModel device)
    {
        var connSettings = device.DeviceConnectionSettings as TcpDeviceConnectionSettings;

        // Devices without TCP settings report port 0.
        return connSettings?.Port ?? 0;
    }

    internal static IPAddress GetAddress(this DeviceModel device)
    {
        // For an address written as host:port, only the text before the first colon is kept;
        // IPAddress.Parse throws FormatException if that text is not an address.
        var addressParts = device.DeviceConnectionSettings.Address.Split(':');
        
        var ipString = addressParts.FirstOrDefault() ?? string.Empty;

        return IPAddress.Parse(ipString);
    }
}
