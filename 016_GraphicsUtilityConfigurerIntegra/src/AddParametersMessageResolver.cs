/*
 * Recognizes add-parameters requests and answers each with a reply that pairs the named device
 * with its parameters, using the device and parameter services injected at construction.
 */
using GraphicsUtility.Services.Device;
using GraphicsUtility.Services.Parameter;
using GraphicsUtility.Common;
using GraphicsUtility.Messages;
using GraphicsUtility.Models;
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.ConfigurerIntegration.Services.Resolvers;

public class AddParametersMessageResolver(
    IParameterService parameterService,
    IDeviceService deviceService)
    : IConfigurerMessageResolver
{
    private readonly IParameterService _parameterService = parameterService;
    private readonly IDeviceService _deviceService = deviceService;

    public bool IsDataSatisfied(string data)
    {
        return data.GetConfigurerMessageType() == ConfigurerMessageTypeDto.AddParameters;
    }

    public ConfigurerMessageBase GetMessage(string data)
    {
        // The trimmed data is the message (JSON with a DeviceMessage section, as in
        // UpdateDeviceConnectionMessageDto), so surrounding whitespace never affects the lookup.
        var deviceName = data.Trim();
        var device = _deviceService.GetDevice(deviceName);
        // Parameters are fetched by the name of the device the message carries.
        var parameters = _parameterService.GetParameters(device.DeviceName);
        return new AddParametersMessage(device, parameters);
    }
}
