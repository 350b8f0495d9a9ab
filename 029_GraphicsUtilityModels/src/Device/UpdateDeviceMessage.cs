/*
 * Message carrying a device's id and its new device and user names.
 */
namespace GraphicsUtility.Models.Device;

public class UpdateDeviceMessage(Guid deviceId, string deviceName, string userDeviceName)
    : ConfigurerMessageBase(ConfigurerMessageType.UpdatedDevice)
{
    public Guid DeviceId { get; } = deviceId;
    public string DeviceName { get; } = deviceName;
    public string UserDeviceName { get; } = userDeviceName;
}
