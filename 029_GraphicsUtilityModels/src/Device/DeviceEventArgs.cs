/*
 * Event data naming one device by id, with its creation time.
 */
using GraphicsUtility.Models.Events;

namespace GraphicsUtility.Models.Device;

public class DeviceEventArgs(Guid deviceId) : EventArgsBase
{
    public Guid DeviceId { get; } = deviceId;
}
