/*
 * Registers the Autodetect protocol: device and parameter message resolvers, converter-data
 * resolvers, the converters (one per element type) and the value resolver, all singletons.
 */
using GraphicsUtility.Autodetect.Services;
using GraphicsUtility.Autodetect.Services.Converters;
using GraphicsUtility.Autodetect.Services.MessageResolvers;
using GraphicsUtility.Autodetect.Services.MessageResolvers.ConverterData;
using GraphicsUtility.Services.Device;
using GraphicsUtility.Services.Parameter;
using Microsoft.Extensions.DependencyInjection;

namespace GraphicsUtility.Autodetect.Extensions;

/// <summary>
/// Called at startup so that Autodetect devices and parameters can be resolved; every service added
/// here is a singleton, so one instance serves all devices.
/// </summary>
public static class ServiceCollectionExtensions
{
    public static void AddAutodetectProtocolServices(this IServiceCollection services)
    {
        // The device service keeps the first device resolver whose CanResolve accepts the message,
        // so this one handles only messages whose protocol is Autodetect.
        services.AddSingleton<IDeviceMessageResolver, AutodetectDeviceMessageResolver>();
        services.AddSingleton<IParameterMessageResolver, AutodetectParameterMessageResolver>();

        // The parameter resolver sorts these with the default resolver last; the sort keeps the
        // order of the rest, so it does not matter where the default is added. Each of the others
        // accepts one element type.
        services.AddSingleton<IAutodetectConverterDataMessageResolver, AutodetectDefaultConverterDataMessageResolver>();
        services.AddSingleton<IAutodetectConverterDataMessageResolver, AutodetectDecimalWithErrorCodeConverterDataMessageResolver>();
        services.AddSingleton<IAutodetectConverterDataMessageResolver, AutodetectFixPointConverterDataMessageResolver>();
        services.AddSingleton<IAutodetectConverterDataMessageResolver, AutodetectEnumConverterDataMessageResolver>();
        services.AddSingleton<IAutodetectConverterDataMessageResolver, AutodetectStringConverterDataMessageResolver>();

        // The value resolver takes the first converter whose SupportedParameterType equals the
        // parameter's element type, so if two share a type the one added first wins. With no match
        // it throws AutodetectConverterNotFoundException, which GetValue returns as an error
        // result.
        services.AddSingleton<IAutodetectConverter, AutodetectFloatConverter>();
        services.AddSingleton<IAutodetectConverter, AutodetectFixPointConverter>();
        services.AddSingleton<IAutodetectConverter, AutodetectUnsignedConverter>();
        services.AddSingleton<IAutodetectConverter, AutodetectSignedConverter>();
        services.AddSingleton<IAutodetectConverter, AutodetectEnumConverter>();
        services.AddSingleton<IAutodetectConverter, AutodetectTimeConverter>();
        services.AddSingleton<IAutodetectConverter, AutodetectTimeZoneConverter>();
        services.AddSingleton<IAutodetectConverter, AutodetectStringConverter>();
        services.AddSingleton<IAutodetectConverter, AutodetectStreamConverter>();
        services.AddSingleton<IAutodetectConverter, AutodetectIpAddressConverter>();

        // It receives every IAutodetectConverter added above as one sequence, and
        // CanResolveForDevice accepts only AutodetectDeviceModel.
        services.AddSingleton<IParameterValueResolver, AutodetectParameterValueResolver>();
    }
}
