/*
 * Message asking to remove devices by id; the set drops duplicate ids.
 */
namespace GraphicsUtility.Models.Device;

public class DeleteDevicesMessage : ConfigurerMessageBase
{
    public DeleteDevicesMessage(HashSet<Guid> deviceIds) : base(ConfigurerMessageType.RemoveDevice) =>
        DeviceIds = deviceIds;

    public HashSet<Guid> DeviceIds { get; }
}
