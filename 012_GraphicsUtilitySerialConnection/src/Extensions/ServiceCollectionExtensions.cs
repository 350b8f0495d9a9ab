/*
 * Registers the serial connection service and the serial message resolver with the dependency
 * injection container.
 */
using GraphicsUtility.SerialConnection.Services;
using GraphicsUtility.SerialConnection.Services.MessageResolvers;
using GraphicsUtility.Services.Connections.MessageResolvers;
using Microsoft.Extensions.DependencyInjection;

namespace GraphicsUtility.SerialConnection.Extensions
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Both registrations are singletons, so the whole app shares one port cache, and the
        /// container disposes that service, closing every port, when the container itself is
        /// disposed.
        /// </summary>
        public static void AddSerialConnectionServices(this IServiceCollection services)
        {
            services.AddMessageResolvers();
            services.AddServices();
        }

        private static void AddServices(this IServiceCollection services)
        {
            services.AddSingleton<ISerialConnectionService, SerialConnectionService>();
        }

        private static void AddMessageResolvers(this IServiceCollection services)
        {
            // AddSingleton adds rather than replaces, so this resolver appears among all resolvers
            // registered under this interface when they are resolved as a collection.
            services.AddSingleton<IDeviceConnectionMessageResolver, SerialConnectionMessageResolver>();
        }
    }
}
