/*
 * Owns the channel from the configurer, which starts the chart program: its standard input, one
 * JSON message per line. Start reads the lines on a background task; the first resolver whose
 * IsDataSatisfied accepts a line turns it into a message, and the event of the message's type is
 * raised on the synchronization context Start was called on (the UI thread). A line that no
 * resolver takes, or that fails to parse, is logged and skipped. The end of the input ends only
 * the reading.
 */
using GraphicsUtility.ConfigurerIntegration.Services.Resolvers;
using GraphicsUtility.Models;
using GraphicsUtility.Services.Extensions;

namespace GraphicsUtility.ConfigurerIntegration.Services;

public class ConfigurerMessageService(IEnumerable<IConfigurerMessageResolver> configurerMessageResolvers)
    : IConfigurerMessageService
{
    private const string _className = nameof(ConfigurerMessageService);

    public event EventHandler<ConfigurerMessageBase>? AddParameterMessageReceived;
    public event EventHandler<ConfigurerMessageBase>? AddParametersMessageReceived;
    public event EventHandler<ConfigurerMessageBase>? UpdateDeviceMessageReceived;
    public event EventHandler<ConfigurerMessageBase>? DeleteDeviceMessageReceived;
    public event EventHandler<ConfigurerMessageBase>? WindowSizeMessageReceived;
    public event EventHandler<ConfigurerMessageBase>? InitialConfigurerMessageReceived;
    public event EventHandler<ConfigurerMessageBase>? ChangePositionRequestMessageReceived;
    public event EventHandler<ConfigurerMessageBase>? ConfigurerClosingMessageReceived;
    public event EventHandler<ConfigurerMessageBase>? UpdateDeviceConnectionMessageReceived;

    public Task Start(TextReader reader)
    {
        var context = SynchronizationContext.Current ?? new SynchronizationContext();
        return Task.Factory.StartNew(() =>
        {
            while (reader.ReadLine() is { } line)
            {
                if (GetMessage(line) is { } message)
                {
                    context.Post(_ => GetEvent(message.ConfigurerMessageType)?.Invoke(this, message), null);
                }
            }

            _className.LogInfo(nameof(Start), "configurer input ended");
        }, TaskCreationOptions.LongRunning);
    }

    private ConfigurerMessageBase? GetMessage(string data)
    {
        if (string.IsNullOrWhiteSpace(data))
        {
            return null;
        }

        try
        {
            var resolver = configurerMessageResolvers.FirstOrDefault(r => r.IsDataSatisfied(data))
                           ?? throw new NotSupportedException($"No resolver for the configurer message: {data}");
            return resolver.GetMessage(data);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine($"{_className}: message skipped: {e.Message}");
            e.LogException(_className, nameof(GetMessage), data);
            return null;
        }
    }

    private EventHandler<ConfigurerMessageBase>? GetEvent(ConfigurerMessageType messageType) => messageType switch
    {
        ConfigurerMessageType.Parameter => AddParameterMessageReceived,
        ConfigurerMessageType.Parameters => AddParametersMessageReceived,
        ConfigurerMessageType.UpdatedDevice => UpdateDeviceMessageReceived,
        ConfigurerMessageType.RemoveDevice => DeleteDeviceMessageReceived,
        ConfigurerMessageType.WindowSize => WindowSizeMessageReceived,
        ConfigurerMessageType.Start => InitialConfigurerMessageReceived,
        ConfigurerMessageType.Position => ChangePositionRequestMessageReceived,
        ConfigurerMessageType.CloseChart => ConfigurerClosingMessageReceived,
        ConfigurerMessageType.UpdateDeviceConnection => UpdateDeviceConnectionMessageReceived,
        _ => null
    };
}
