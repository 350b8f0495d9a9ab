/*
 * Describes a device by id and names; connection settings default to serial with an empty address
 * until replaced.
 */
using GraphicsUtility.Models.Connection;

namespace GraphicsUtility.Models.Device;

public class DeviceModel(Guid id, string deviceName, string userDeviceName)
{
    public string DeviceName { get; } = deviceName;
    public string UserDeviceName { get; } = userDeviceName;
    public Guid Id { get; } = id;
    public DeviceConnectionSettingsBase DeviceConnectionSettings { get; set; } = new SerialDeviceConnectionSettings(string.Empty);
}
