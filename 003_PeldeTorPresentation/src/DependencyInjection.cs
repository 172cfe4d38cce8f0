/*
 * Registers the presentation layer's session and WebSocket services in the DI container, so other
 * layers can resolve them through their domain interfaces.
 */
using Microsoft.Extensions.DependencyInjection;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Presentation
{
    public static class DependencyInjection
    {
        public static IServiceCollection AddPresentation(this IServiceCollection services)
        {
            // Scoped gives one SessionService per request scope, but its map of online operators
            // is static, so every instance shares it.
            services.AddScoped<ISessionService, SessionService>();
            // A singleton WebSocketService; its socket list is static as well, so it is
            // process-wide either way.
            services.AddSingleton<IWebSocketService, WebSocketService>();

            return services;
        }
    }
}
