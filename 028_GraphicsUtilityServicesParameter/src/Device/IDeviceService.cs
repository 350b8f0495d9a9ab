/*
 * Builds a device model from configurer data.
 */
using GraphicsUtility.Models.Device;

namespace GraphicsUtility.Services.Device;

public interface IDeviceService
{
    DeviceModel GetDevice(string configurerData);
}
