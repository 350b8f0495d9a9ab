/*
 * Registers the plug-in's services with the host's dependency-injection container. There are three
 * groups: message resolvers for devices, parameters and converter settings, then the
 * parameter-value resolver, then one converter per Jalmenex data type. Everything is a singleton, so
 * each instance is shared for the host's lifetime. The shown converters keep no state beyond their
 * constructor arguments. Several classes register under the same interface. Resolving IEnumerable
 * of that interface yields them in the order registered here, while resolving a single instance
 * returns the last one.
 */
using GraphicsUtility.Jalmenex.Services;
using GraphicsUtility.Jalmenex.Services.Converters;
using GraphicsUtility.Jalmenex.Services.MessageResolvers;
using GraphicsUtility.Jalmenex.Services.MessageResolvers.ConverterData;
using GraphicsUtility.Services.Device;
using GraphicsUtility.Services.Parameter;
using Microsoft.Extensions.DependencyInjection;

namespace GraphicsUtility.Jalmenex.Extensions;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Entry point the host calls once while building its service collection. The groups register
    /// different interfaces, so their order does not affect resolution.
    /// </summary>
    public static void AddJalmenexProtocolServices(this IServiceCollection services)
    {
        AddMessageResolvers(services);
        AddJalmenexParameterValueResolvers(services);
        AddJalmenexConverters(services);
    }


    private static void AddJalmenexParameterValueResolvers(this IServiceCollection services)
    {
        services.AddSingleton<IParameterValueResolver, JalmenexParamaeterValueResolver>();
    }

    private static void AddMessageResolvers(this IServiceCollection services)
    {
        AddJalmenexDeviceMessageResolvers(services);
        AddJalmenexParameterMessageResolvers(services);
        AddJalmenexConverterDataMessageResolvers(services);
    }

    private static void AddJalmenexDeviceMessageResolvers(this IServiceCollection services)
    {
        services.AddSingleton<IDeviceMessageResolver, JalmenexDeviceMessageResolver>();
    }

    private static void AddJalmenexParameterMessageResolvers(this IServiceCollection services)
    {
        services.AddSingleton<IParameterMessageResolver, JalmenexParameterMessageResolver>();
    }
    
    /// <summary>
    /// The order here is the order in which enumerating consumers see the settings resolvers.
    /// Reordering can change which one is tried first.
    /// </summary>
    private static void AddJalmenexConverterDataMessageResolvers(this IServiceCollection services)
    {
        services.AddSingleton<IJalmenexConverterDataMessageResolver, JalmenexFloatConverterDataMessageResolver>();
        services.AddSingleton<IJalmenexConverterDataMessageResolver, JalmenexBoolConverterDataMessageResolver>();
        services.AddSingleton<IJalmenexConverterDataMessageResolver, JalmenexDateTimeConverterDataMessageResolver>();
        services
            .AddSingleton<IJalmenexConverterDataMessageResolver, JalmenexDefaultConverterDataMessageResolver>();
        services.AddSingleton<IJalmenexConverterDataMessageResolver, JalmenexFormattedConverterDataMessageResolver>();
        services.AddSingleton<IJalmenexConverterDataMessageResolver, JalmenexTimeConverterDataMessageResolver>();
        services.AddSingleton<IJalmenexConverterDataMessageResolver, JalmenexEnumConverterDataResolver>();
    }

    /// <summary>
    /// Converters are enumerated in this order, so a consumer that takes the first matching
    /// IsSatisfied sees the float converter first. The two fixed-point converters share
    /// FloatingPoint and differ only in Jalmenex type.
    /// </summary>
    private static void AddJalmenexConverters(this IServiceCollection services)
    {
        services.AddSingleton<IJalmenexConverter, JalmenexFloatConverter>();
        services.AddSingleton<IJalmenexConverter, JalmenexUnsignedFixPointConverter>();
        services.AddSingleton<IJalmenexConverter, JalmenexSignedFixPointConverter>();
        services.AddSingleton<IJalmenexConverter, JalmenexBoolConverter>();
        services.AddSingleton<IJalmenexConverter, JalmenexEnumConverter>();
        services.AddSingleton<IJalmenexConverter, JalmenexIntConverter>();
        services.AddSingleton<IJalmenexConverter, JalmenexUnsignedConverter>();
        services.AddSingleton<IJalmenexConverter, JalmenexDateTimeConverter>();
        services.AddSingleton<IJalmenexConverter, JalmenexTimeConverter>();
        services.AddSingleton<IJalmenexConverter, JalmenexStringConverter>();
    }
}
