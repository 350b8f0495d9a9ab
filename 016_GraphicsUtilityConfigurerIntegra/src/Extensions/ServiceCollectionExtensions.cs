/*
 * Registers the configurer message resolvers.
 */
using GraphicsUtility.ConfigurerIntegration.Services.Resolvers;
using Microsoft.Extensions.DependencyInjection;

namespace GraphicsUtility.ConfigurerIntegration.Extensions;

public static class ServiceCollectionExtensions
{
    public static void AddConfigurerIntegrationServices(this IServiceCollection services)
    {
        services.AddSingleton<IConfigurerMessageResolver, AddParametersMessageResolver>();
    }
}
