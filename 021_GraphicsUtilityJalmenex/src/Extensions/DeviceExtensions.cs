/*
 * Casts a host device model to the Jalmenex device model, returning null for any other device kind.
 */
using GraphicsUtility.Models.Device;
using GraphicsUtility.Jalmenex.Models;

namespace GraphicsUtility.Jalmenex.Extensions;

internal static class DeviceExtensions
{
    internal static JalmenexDeviceModel? GetTypedDevice(this DeviceModel deviceModel) =>
        deviceModel as JalmenexDeviceModel;
}
