/*
 * Single registration entry point for the dependency container. It adds the protocol, connection,
 * autodetect and configurer modules, then the app's own services. Every app-level service is a
 * singleton, so all consumers share one instance for the app's lifetime.
 */
using GraphicsUtility.App.DevicePolling;
using GraphicsUtility.App.Services;
using GraphicsUtility.App.Services.LogFileService;
using GraphicsUtility.App.ViewModels;
using GraphicsUtility.Autodetect.Extensions;
using GraphicsUtility.ConfigurerIntegration.Extensions;
using GraphicsUtility.Hart.Extensions;
using GraphicsUtility.Modbus.Extensions;
using GraphicsUtility.Jalmenex.Extensions;
using GraphicsUtility.SerialConnection.Extensions;
using GraphicsUtility.Services;
using GraphicsUtility.Services.Extensions;
using GraphicsUtility.SystemPowerNotification;
using GraphicsUtility.TcpConnection.Extensions;
using GraphicsUtility.TestProtocol.Extensions;
using Microsoft.Extensions.DependencyInjection;

namespace GraphicsUtility.App.Extensions;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// With Microsoft.Extensions.DependencyInjection, when one service type is registered twice,
    /// resolving a single instance returns the later registration. Changing this order can
    /// therefore change which implementation wins.
    /// </summary>
    public static void AddServices(this IServiceCollection services)
    {
        services.AddAutodetectProtocolServices();
        services.AddJalmenexProtocolServices();
        services.AddHartProtocolServices();
        services.AddModbusProtocolServices();
        services.AddTestProtocolServices();
        services.AddConfigurerIntegrationServices();
        services.AddTcpConnectionServices();
        services.AddSerialConnectionServices();
        services.AddAdditionalServices();
        services.AddViewModels();
        services.AddDevicePolling();
        services.AddNotifications();
        services.AddSystemPowerNotitficationServices();
        services.AddLocalizationService();
    }

    private static void AddLocalizationService(this IServiceCollection services)
    {
        services.AddSingleton<ILocalizationService, LocalizationService>();
    }

    private static void AddDevicePolling(this IServiceCollection collection)
    {
        collection.AddSingleton<IDevicePoller, DevicePoller>();
        collection.AddSingleton<IDeviceStatusService, DeviceStatusService>();
        collection.AddSingleton<System.IO.Abstractions.IFileSystem, System.IO.Abstractions.FileSystem>();
        collection.AddSingleton<ILogFileService, LogFileService>();
    }

    private static void AddViewModels(this IServiceCollection collection)
    {
        // Registered as a singleton, so every resolution returns the same main window view model
        // and its state.
        collection.AddSingleton<MainWindowViewModel>();
    }

    private static void AddNotifications(this IServiceCollection collection)
    {
        collection.AddSingleton<INotificationService, NotificationService>();
    }
}
