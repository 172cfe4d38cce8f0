/*
 * Decides at startup whether the service is licensed and records the result in Worker._licensed,
 * which Worker.ExecuteAsync checks before doing anything. Only when licensed does it register
 * Quartz with CartoesExpiradosJob on a cron schedule read from configuration and
 * MonitorarEquipamentosFaciaisJob every ten seconds, plus the Quartz hosted service that runs
 * them.
 */
using Quartz;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Servidor.Constantes;
using PeldeTor.Servidor.Jobs.Cartoes;
using PeldeTor.Servidor.Jobs.EquipamentosFaciais.MonitorarEquipamentosFaciais;

namespace PeldeTor.Servidor
{
    public static class QuartzConfiguration
    {
        public static HostApplicationBuilder AddQuartz(this HostApplicationBuilder builder)
        {
            if (IsLicensed(builder))
            {
                Worker._licensed = true;

                builder.Services.AddQuartz(q =>
                {
                    q.UseMicrosoftDependencyInjectionJobFactory();
                    q
                    .AddCartoesExpiradosJob(builder)
                    .AddMonitorarEquipamentosFaciaisJob();
                });

                // On shutdown the scheduler waits for running jobs to finish.
                builder.Services.AddQuartzHostedService(opt => opt.WaitForJobsToComplete = true);
            }
            else
                Worker._licensed = false;

            return builder;
        }

        private static bool IsLicensed(HostApplicationBuilder builder)
        {
            // Builds a temporary provider from the services registered so far, so
            // ILicenciamentoRepository must already be registered when AddQuartz is called.
            ILicenciamentoRepository licenciamentoRepository = builder.Services.BuildServiceProvider().GetRequiredService<ILicenciamentoRepository>();
            string numero = licenciamentoRepository.MaximoCartoesPermitidos();

            // The licence counts as valid only when the value parses as an int: "50" gives true,
            // while null or "abc" gives false.
            return (int.TryParse(numero, out int _));
        }

        private static IServiceCollectionQuartzConfigurator AddCartoesExpiradosJob(this IServiceCollectionQuartzConfigurator services, HostApplicationBuilder builder)
        {
            services.AddJob<CartoesExpiradosJob>(opts => opts.WithIdentity(JobKeys.CartoesExpirados));
            services.AddTrigger(opts => opts
            .ForJob(JobKeys.CartoesExpirados)
            .WithIdentity(TriggerKeys.CartoesExpirados)
            .WithCronSchedule(builder.Configuration.GetSection("Quartz").GetSection("CartoesExpirados").Value));

            return services;
        }

        private static IServiceCollectionQuartzConfigurator AddMonitorarEquipamentosFaciaisJob(this IServiceCollectionQuartzConfigurator services)
        {
            services.AddJob<MonitorarEquipamentosFaciaisJob>(opts => opts.WithIdentity(JobKeys.MonitorarEquipamentosFaciais));
            services.AddTrigger(opts => opts
            .ForJob(JobKeys.MonitorarEquipamentosFaciais)
            .StartNow()
            .WithIdentity(TriggerKeys.MonitorarEquipamentosFaciais)
            .WithSimpleSchedule(x => x.WithIntervalInSeconds(10).RepeatForever()));

            return services;
        }
    }
}
