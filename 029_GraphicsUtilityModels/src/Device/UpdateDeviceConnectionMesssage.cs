/*
 * Message carrying a whole device model, tagged as a connection update.
 */
namespace GraphicsUtility.Models.Device;

public class UpdateDeviceConnectionMesssage : ConfigurerMessageBase
{
    public UpdateDeviceConnectionMesssage(DeviceModel deviceModel) : base(ConfigurerMessageType.UpdateDeviceConnection)
    {
        this.DeviceModel = deviceModel;
    }
    public DeviceModel DeviceModel { get; }
}
