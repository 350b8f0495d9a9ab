/*
 * Registers the test protocol's value resolver with the service container, so that one shared
 * TestParameterValueResolver serves as an IParameterValueResolver.
 */
using GraphicsUtility.Services.Parameter;
using GraphicsUtility.TestProtocol.Services;
using Microsoft.Extensions.DependencyInjection;

namespace GraphicsUtility.TestProtocol.Extensions
{
    public static class ServiceCollectionExtensions
    {
        public static void AddTestProtocolServices(this IServiceCollection services)
        {
            services.AddTestParameterValueResolvers();
        }
        private static void AddTestParameterValueResolvers(this IServiceCollection services)
        {
            // One instance can be shared because the resolver keeps no fields, and each extra call
            // adds another registration.
            services.AddSingleton<IParameterValueResolver, TestParameterValueResolver>();
        }
    }
}
