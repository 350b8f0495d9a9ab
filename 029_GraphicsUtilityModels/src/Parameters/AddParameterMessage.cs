/*
 * Message asking to add one parameter, paired with the device that owns it.
 */
using GraphicsUtility.Models.Device;

namespace GraphicsUtility.Models.Parameters;

public class AddParameterMessage(DeviceModel deviceModel, ParameterModel param)
    : ConfigurerMessageBase(ConfigurerMessageType.Parameter)
{
    public DeviceModel DeviceModel { get; } = deviceModel;
    public ParameterModel ParameterModel { get; } = param;
}
