/*
 * Pairs one parameter description with the device description it belongs to.
 */
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.Models.Device;

public class DeviceParameterModel(DeviceModel deviceModel, ParameterModel parameterModel)
{
    public DeviceModel DeviceModel { get; } = deviceModel;
    public ParameterModel ParameterModel { get; } = parameterModel;
}
