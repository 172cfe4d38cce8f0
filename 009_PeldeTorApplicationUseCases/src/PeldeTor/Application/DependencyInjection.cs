/*
 * Registers the application layer in the service container. MediatR handlers and FluentValidation
 * validators are found by scanning the assembly that holds this class. Six open-generic pipeline
 * behaviors wrap every request. MediatR runs them in the order they are registered, so the first
 * one registered is the outermost.
 */
using FluentValidation;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using PeldeTor.Application.Behaviors;

namespace PeldeTor.Application
{
    public static class DependencyInjection
    {
        public static IServiceCollection AddApplication(this IServiceCollection services)
        {
            services.AddMediatR(configuration =>
            {
                configuration.RegisterServicesFromAssembly(typeof(DependencyInjection).Assembly);
            });

            // The order of these six lines sets the order of the pipeline. License is checked
            // before validation, and unit of work wraps the handler most closely, so reordering
            // them changes which checks run first.
            services.AddTransient(typeof(IPipelineBehavior<,>), typeof(LicensePipelineBehavior<,>));
            services.AddTransient(typeof(IPipelineBehavior<,>), typeof(ValidationPipelineBehavior<,>));
            services.AddTransient(typeof(IPipelineBehavior<,>), typeof(LoggingPipelineBehavior<,>));
            services.AddTransient(typeof(IPipelineBehavior<,>), typeof(QueryCachePipelineBehavior<,>));
            services.AddTransient(typeof(IPipelineBehavior<,>), typeof(PublishEventPipelineBehavior<,>));
            services.AddTransient(typeof(IPipelineBehavior<,>), typeof(UnitOfWorkPipelineBehavior<,>));
            services.AddValidatorsFromAssembly(typeof(DependencyInjection).Assembly);

            return services;
        }
    }
}
