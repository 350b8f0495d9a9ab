/*
 * Builds parameters from configurer data, reads their values from devices, and lists the
 * parameters added for a device.
 */
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.Services.Parameter;

public interface IParameterService
{
    ParameterModel GetParameter(string configurerData);
    Task<GetParameterValueResult> GetParameterValue(DeviceModel deviceModel, ParameterModel parameterModel);
    List<ParameterModel> GetParameters(string deviceName);
}
