/*
 * Registers the system power notification service as a single shared instance.
 */
using Microsoft.Extensions.DependencyInjection;

namespace GraphicsUtility.SystemPowerNotification;

public static class ServiceCollectionExtensions
{
    public static void AddSystemPowerNotitficationServices(this IServiceCollection services)
    {
        services.AddSingleton<ISystemPowerNotificationService, SystemPowerNotificationService>();
    }
}
