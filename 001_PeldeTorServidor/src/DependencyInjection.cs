/*
 * Registers caching, HTTP context access, the infrastructure services and the session and
 * WebSocket services; Program.Main calls it before the Worker and Quartz are added.
 */
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Infra;
using PeldeTor.Presentation;

namespace PeldeTor.Servidor
{
    public static class DependencyInjection
    {
        public static IServiceCollection AddDependencyInjection(this IServiceCollection services, IConfiguration configuration)
        {
            services.AddHttpContextAccessor();
            services.AddDistributedMemoryCache();
            services.AddMemoryCache();

            services.AddInfra(configuration);
            services.AddScoped<ISessionService, SessionService>();
            // A singleton, so every scope shares one WebSocketService instance.
            services.AddSingleton<IWebSocketService, WebSocketService>();

            return services;
        }
    }
}
