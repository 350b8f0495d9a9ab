/*
 * Registers the TCP message resolver with the dependency-injection container; the public entry
 * point hands off to a private helper that adds it.
 */
using GraphicsUtility.Services.Connections.MessageResolvers;
using GraphicsUtility.TcpConnection.Services.MessageResolvers;
using Microsoft.Extensions.DependencyInjection;

namespace GraphicsUtility.TcpConnection.Extensions
{
    public static class ServiceCollectionExtensions
    {
        public static void AddTcpConnectionServices(this IServiceCollection services)
        {
            services.AddMessageResolvers();
        }
        
        private static void AddMessageResolvers(this IServiceCollection services)
        {
            // With a singleton lifetime, one instance is created and reused wherever this resolver
            // is supplied.
            services.AddSingleton<IDeviceConnectionMessageResolver, TcpConnectionMessageResolver>();
        }
    }
}
