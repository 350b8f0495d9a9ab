/*
 * Turns a Parameter message (AddParameterMessageDto) into an AddParameterMessage: the device from
 * its DeviceMessage section and the parameter from its ParameterDto section.
 */
using GraphicsUtility.Messages;
using GraphicsUtility.Models;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Services.Device;
using GraphicsUtility.Services.Parameter;

namespace GraphicsUtility.ConfigurerIntegration.Services.Resolvers;

public class AddParameterMessageResolver(
    IParameterService parameterService,
    IDeviceService deviceService)
    : ConfigurerMessageResolverBase(ConfigurerMessageTypeDto.Parameter)
{
    public override ConfigurerMessageBase GetMessage(string data)
    {
        var device = deviceService.GetDevice(data);
        var parameter = parameterService.GetParameter(data);
        return new AddParameterMessage(device, parameter);
    }
}
