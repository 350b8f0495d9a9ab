/*
 * Registers the shared services of the chart program: the parameter and parameter value services,
 * every display resolver, and the device service. All are singletons; the protocol and connection
 * modules register the resolvers these services pick from.
 */
using GraphicsUtility.Services.Device;
using GraphicsUtility.Services.Parameter;
using GraphicsUtility.Services.Parameter.ParameterDisplayValueResolvers;
using Microsoft.Extensions.DependencyInjection;

namespace GraphicsUtility.Services.Extensions;

/// <summary>
/// Holds the registrations shared by every protocol; the resolvers that these services choose
/// between are added by the protocol and connection modules.
/// </summary>
public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Each service is a singleton and is built from the registrations that exist when it is first
    /// resolved.
    /// </summary>
    public static void AddAdditionalServices(this IServiceCollection services)
    {
        services.AddSingleton<IParameterService, ParameterService>();
        services.AddSingleton<IParameterValueService, ParameterValueService>();
        // The device service needs at least one IDeviceMessageResolver registered. With none,
        // GetDevice throws DeviceParseException, while a missing connection resolver only leaves
        // the default settings.
        services.AddSingleton<IDeviceService, DeviceService>();
        services.AddParameterDisplayValueResolvers();
    }

    /// <summary>
    /// Adds thirteen display resolvers. The order of the calls is the order in which they appear
    /// when resolved as a sequence.
    /// </summary>
    private static void AddParameterDisplayValueResolvers(this IServiceCollection services)
    {
        services.AddSingleton<IParameterDisplayValueResolver, BoolParameterDisplayValueResolver>();
        services.AddSingleton<IParameterDisplayValueResolver, DateParameterDisplayValueResolver>();
        services.AddSingleton<IParameterDisplayValueResolver, DateTimeParameterDisplayValueResolver>();
        services.AddSingleton<IParameterDisplayValueResolver, DoubleParameterDisplayValueResolver>();
        services.AddSingleton<IParameterDisplayValueResolver, EnumParameterDisplayValueResolver>();
        services.AddSingleton<IParameterDisplayValueResolver, FixPointParameterDisplayValueResolver>();
        services.AddSingleton<IParameterDisplayValueResolver, FloatParameterDisplayValueResolver>();
        services.AddSingleton<IParameterDisplayValueResolver, IpAddrParameterDisplayValueResolver>();
        services.AddSingleton<IParameterDisplayValueResolver, SignedParameterDisplayValueResolver>();
        services.AddSingleton<IParameterDisplayValueResolver, StreamParameterDisplayValueResolver>();
        services.AddSingleton<IParameterDisplayValueResolver, StringParameterDisplayValueResolver>();
        services.AddSingleton<IParameterDisplayValueResolver, TimeParameterDisplayValueResolver>();
        services.AddSingleton<IParameterDisplayValueResolver, UnsignedParameterDisplayValueResolver>();
    }
}
