/*
 * Registers the protocol's parameter value resolver and its device and parameter message resolvers
 * with the dependency-injection container as singletons.
 */
using GraphicsUtility.Hart.Services;
using GraphicsUtility.Hart.Services.MessageResolvers;
using GraphicsUtility.Services.Device;
using GraphicsUtility.Services.Parameter;
using Microsoft.Extensions.DependencyInjection;

namespace GraphicsUtility.Hart.Extensions;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// This is the single public entry point. Call it once during service setup, because each call
    /// adds another registration of every resolver.
    /// </summary>
    public static void AddHartProtocolServices(this IServiceCollection services)
    {
        services.AddMessageResolvers();
        services.AddHartParameterValueResolvers();
    }

    private static void AddHartParameterValueResolvers(this IServiceCollection services)
    {
        // As a singleton, one resolver instance is shared by every consumer for the lifetime of
        // the container.
        services.AddSingleton<IParameterValueResolver, HartParameterValueResolver>();
    }

    private static void AddMessageResolvers(this IServiceCollection services)
    {
        services.AddDeviceMessageResolvers();
        services.AddParamMessageResolvers();
    }

    private static void AddDeviceMessageResolvers(this IServiceCollection services)
    {
        services.AddSingleton<IDeviceMessageResolver, HartDeviceMessageResolver>();
    }

    private static void AddParamMessageResolvers(this IServiceCollection services)
    {
        services.AddSingleton<IParameterMessageResolver, HartParameterMessageResolver>();
    }
}
