/*
 * The channel from the configurer: Start begins reading its messages, and each message is raised
 * through the event of its type.
 */
using GraphicsUtility.Models;

namespace GraphicsUtility.ConfigurerIntegration.Services;

public interface IConfigurerMessageService
{
    event EventHandler<ConfigurerMessageBase>? AddParameterMessageReceived;
    event EventHandler<ConfigurerMessageBase>? AddParametersMessageReceived;
    event EventHandler<ConfigurerMessageBase>? UpdateDeviceMessageReceived;
    event EventHandler<ConfigurerMessageBase>? DeleteDeviceMessageReceived;
    event EventHandler<ConfigurerMessageBase>? WindowSizeMessageReceived;
    event EventHandler<ConfigurerMessageBase>? InitialConfigurerMessageReceived;
    event EventHandler<ConfigurerMessageBase>? ChangePositionRequestMessageReceived;
    event EventHandler<ConfigurerMessageBase>? ConfigurerClosingMessageReceived;
    event EventHandler<ConfigurerMessageBase>? UpdateDeviceConnectionMessageReceived;

    Task Start(TextReader reader);
}
