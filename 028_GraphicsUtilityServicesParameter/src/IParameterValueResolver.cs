/*
 * Reads a parameter value from a device of one protocol; CanResolveForDevice tells whether the
 * device belongs to that protocol.
 */
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.Services.Parameter;

public interface IParameterValueResolver
{
    bool CanResolveForDevice(DeviceModel deviceModel);
    Task<GetParameterValueResult> GetValue(DeviceModel deviceModel, ParameterModel parameterModel);
}
