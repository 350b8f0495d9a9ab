/*
 * Narrows a general device model to the protocol-specific device model by a type cast.
 */
using GraphicsUtility.Hart.Models;
using GraphicsUtility.Models.Device;

namespace GraphicsUtility.Hart.Extensions;

/// <summary>
/// Represents set of extensions for working with <see cref="DeviceModel" />.
/// </summary>
internal static class DeviceExtensions
{
    /// <summary>
    /// Converts <see cref="DeviceModel"/> to <see cref="HartDeviceModel"/>.
    /// </summary>
    /// <param name="deviceModel">Device object model.</param>
    /// <returns>Hart device.</returns>
    internal static HartDeviceModel GetTypedDevice(this DeviceModel deviceModel)
    {
        // The as cast yields null rather than throwing when the model is another device type, so
        // callers must check the result for null.
        return deviceModel as HartDeviceModel;
    }
}
