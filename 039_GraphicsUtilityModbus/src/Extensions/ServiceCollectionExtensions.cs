/*
 * Registers the Modbus protocol services in a dependency injection container through one public
 * entry point, AddModbusProtocolServices, which fans out to private helpers for each group. Most
 * groups add several implementations of the same interface, so a consumer that takes an
 * IEnumerable of that interface gets every one in registration order. A consumer that asks for a
 * single instance gets only the last one registered. Everything is a singleton except the
 * communication resolvers, which are transient.
 */
using GraphicsUtility.Modbus.Services;
using GraphicsUtility.Modbus.Services.Converters;
using GraphicsUtility.Modbus.Services.MessageResolvers.ConverterData;
using GraphicsUtility.Modbus.Services.ModbusCommunicationResolvers;
using GraphicsUtility.Modbus.Services.Readers;
using GraphicsUtility.Modbus.Services.MessageResolvers;
using GraphicsUtility.Services.Device;
using GraphicsUtility.Services.Parameter;
using Microsoft.Extensions.DependencyInjection;

namespace GraphicsUtility.Modbus.Extensions;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// The order of the helper calls does not matter, because the container only records
    /// registrations here and builds nothing until a service is resolved.
    /// </summary>
    public static void AddModbusProtocolServices(this IServiceCollection services)
    {
        services.AddMessageResolvers();
        services.AddModbusReaders();
        services.AddModbusConverters();
        services.AddModbusParameterValueResolvers();
        services.AddModbusCommonServices();
    }

    private static void AddModbusCommonServices(this IServiceCollection services)
    {
        services.AddSingleton<IModbusService, ModbusService>();
        // Transient means each resolution creates new TCP and serial resolver instances; resolving
        // the interface as a collection yields both of them.
        services.AddTransient<IModbusCommunicationResolver, TcpModbusCommunicationResolver>();
        services.AddTransient<IModbusCommunicationResolver, SerialModbusCommunicationResolver>();
    }

    private static void AddModbusParameterValueResolvers(this IServiceCollection services)
    {
        services.AddSingleton<IParameterValueResolver, ModbusParameterValueResolver>();
    }

    private static void AddMessageResolvers(this IServiceCollection services)
    {
        services.AddDeviceMessageResolvers();
        services.AddParamMessageResolvers();
        services.AddModbusConverterDataMessageResolvers();
    }

    private static void AddModbusConverterDataMessageResolvers(this IServiceCollection services)
    {
        services.AddSingleton<IModbusConverterDataMessageResolver, ModbusDefaultConverterDataMessageResolver>();
        services.AddSingleton<IModbusConverterDataMessageResolver, ModbusEnumConverterDataMessageResolver>();
        services.AddSingleton<IModbusConverterDataMessageResolver, ModbusFixPointConverterDataResolver>();
        services.AddSingleton<IModbusConverterDataMessageResolver, ModbusStringConverterDataResolver>();
    }

    private static void AddDeviceMessageResolvers(this IServiceCollection services)
    {
        services.AddSingleton<IDeviceMessageResolver, ModbusDeviceMessageResolver>();
    }

    private static void AddParamMessageResolvers(this IServiceCollection services)
    {
        services.AddSingleton<IParameterMessageResolver, ModbusParameterMessageResolver>();
    }

    private static void AddModbusConverters(this IServiceCollection services)
    {
        // All ten converters share one interface, so a lone IModbusValueConverter resolve returns
        // the IP address converter. Callers holding the full set can use IsSatisfied to pick one
        // per element type.
        services.AddSingleton<IModbusValueConverter, ModbusFloatConverter>();
        services.AddSingleton<IModbusValueConverter, ModbusFixPointConverter>();
        services.AddSingleton<IModbusValueConverter, ModbusUnsignedConverter>();
        services.AddSingleton<IModbusValueConverter, ModbusSignedConverter>();
        services.AddSingleton<IModbusValueConverter, ModbusEnumConverter>();
        services.AddSingleton<IModbusValueConverter, ModbusDateTimeConverter>();
        services.AddSingleton<IModbusValueConverter, ModbusDateConverter>();
        services.AddSingleton<IModbusValueConverter, ModbusTimeConverter>();
        services.AddSingleton<IModbusValueConverter, ModbusStringConverter>();
        services.AddSingleton<IModbusValueConverter, ModbusIpAddressConverter>();

    }

    private static void AddModbusReaders(this IServiceCollection services)
    {
        // A reader registered for the same interface is matched to a parameter through
        // CanReadForParameter, so the four readers should accept different kinds of parameter.
        services.AddSingleton<IModbusReader, ModbusCoilsReader>();
        services.AddSingleton<IModbusReader, ModbusDiscreteInputsReader>();
        services.AddSingleton<IModbusReader, ModbusHoldingRegistersReader>();
        services.AddSingleton<IModbusReader, ModbusInputRegistersReader>();
    }
}
