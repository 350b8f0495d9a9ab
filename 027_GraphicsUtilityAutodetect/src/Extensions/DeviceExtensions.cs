/*
 * Helpers that read the Modbus form and network endpoint of a device model.
 */
using System.Net;
using System.Net.Sockets;
using GraphicsUtility.Autodetect.Models;
using GraphicsUtility.Models.Connection;
using GraphicsUtility.Models.Device;

namespace GraphicsUtility.Autodetect.Extensions;

internal static class DeviceExtensions
{
    internal static AutodetectDeviceModel GetTypedDevice(this DeviceModel deviceModel) =>
        deviceModel as AutodetectDeviceModel ?? new AutodetectDeviceModel(deviceModel.Id, deviceModel.DeviceName, deviceModel.UserDeviceName, 0x00);
    
    /// <summary>
    /// Devices without TCP connection settings get port 0.
    /// </summary>
    internal static int GetPort(this DeviceModel d) => (d.DeviceConnectionSettings as TcpDeviceConnectionSettings)?.Port ?? 0;
    internal static IPAddress GetAddress(this DeviceModel device)
    {
        var parts = device.DeviceConnectionSettings.Address.Split(':');
        var addressString = parts?.FirstOrDefault() ?? string.Empty;
        return IPAddress.Parse(addressString);
    }
}
