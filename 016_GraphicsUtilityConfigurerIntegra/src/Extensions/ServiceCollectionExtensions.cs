/*
 * Registers the configurer message resolvers and the service that owns the channel from the
 * configurer.
 */
using GraphicsUtility.ConfigurerIntegration.Services;
using GraphicsUtility.ConfigurerIntegration.Services.Resolvers;
using Microsoft.Extensions.DependencyInjection;

namespace GraphicsUtility.ConfigurerIntegration.Extensions;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Unregistered resolvers are never consulted, so lines of their message type are logged and
    /// skipped.
    /// </summary>
    public static void AddConfigurerIntegrationServices(this IServiceCollection services)
    {
        // These arrive in ConfigurerMessageService as one IEnumerable in this order; the first
        // whose IsDataSatisfied accepts a line wins, and each is bound to a different message
        // type.
        services.AddSingleton<IConfigurerMessageResolver, AddParameterMessageResolver>();
        services.AddSingleton<IConfigurerMessageResolver, AddParametersMessageResolver>();
        services.AddSingleton<IConfigurerMessageResolver, UpdatedDeviceMessageResolver>();
        services.AddSingleton<IConfigurerMessageResolver, RemoveDeviceMessageResolver>();
        services.AddSingleton<IConfigurerMessageResolver, WindowSizeMessageResolver>();
        services.AddSingleton<IConfigurerMessageResolver, StartMessageResolver>();
        services.AddSingleton<IConfigurerMessageResolver, PositionMessageResolver>();
        services.AddSingleton<IConfigurerMessageResolver, CloseChartMessageResolver>();
        services.AddSingleton<IConfigurerMessageResolver, UpdateDeviceConnectionMessageResolver>();
        // As a singleton, every consumer subscribes to the events of the same instance that reads
        // the input.
        services.AddSingleton<IConfigurerMessageService, ConfigurerMessageService>();
    }
}
