/*
 * Wires the infrastructure layer into the dependency injection container. Three configuration
 * sections are bound once into settings objects shared as singletons, and then services, the EF
 * Core context and the repositories are registered against their interfaces. Scoped registrations
 * give one instance per scope, while singletons live for the whole application, so a singleton
 * must not take a scoped dependency such as the context. The method returns the collection it
 * received so calls can be chained at startup.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using PeldeTor.Application;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.Pessoas;
using PeldeTor.Infra.Persistence;
using PeldeTor.Infra.Persistence.Repositories;
using PeldeTor.Infra.Services;
using PeldeTor.Infra.Services.TVsit;
using Visitante = PeldeTor.Domain.Models.Pessoas.Visitante;
using PeldeTor.Infra.Settings;
using PeldeTor.Infra.Services.GerarArquivoService;

namespace PeldeTor.Infra
{
    public static class DependencyInjection
    {
        public static IServiceCollection AddInfra(this IServiceCollection services, IConfiguration configuration)
        {
            var connectionStrings = new ConnectionStrings();
            var apiSettings = new APISettings();
            var frontSettings = new FrontSettings();

            // Bind copies matching keys onto the new objects. Keys absent from configuration keep
            // defaults such as 0, false or null, and a missing section leaves the whole object at
            // its defaults. The bound instances themselves are registered, so later configuration
            // changes do not reach them.
            configuration.GetSection("ConnectionStrings").Bind(connectionStrings);
            configuration.GetSection("APISettings").Bind(apiSettings);
            configuration.GetSection("FrontSettings").Bind(frontSettings);

            // Registered by concrete type, so consumers such as PeldeTorContext and the
            // ExeQueryService factory receive exactly these bound instances.
            services.AddSingleton(connectionStrings);
            services.AddSingleton(apiSettings);
            services.AddSingleton(frontSettings);

            #region Services
            services.AddScoped<IUnitOfWork, UnitOfWork>();

            services.AddScoped<ITVisitService, TVisitService>();
            #endregion

            #region Persistence
            // Scoped, so every resolution of IPeldeTorContext inside one scope gets the same
            // context instance and its change tracking.
            services.AddScoped<IPeldeTorContext, PeldeTorContext>();
            #endregion

            #region Repositories
            services.AddScoped<IVisitanteVisitadoRepository, VisitanteVisitadoRepository>();
            services.AddScoped<IFuncionariosRepository, FuncionariosRepository>();
            services.AddScoped<IVeiculosRepository, VeiculosRepository>();
            services.AddScoped<IConfiguracaoCategoriaRepository, ConfiguracaoCategoriaRepository>();
            services.AddScoped<IAcessosRepository,  AcessosRepository>();
            services.AddScoped<IAreaEquipamentoFacialRepository,AreaEquipamentoFacialRepository>();
            services.AddScoped<ILogAcessoRepository, LogAcessoRepository>();

            services.AddScoped<ICategoriaOperadorRepository, CategoriaOperadorRepository>();
            services.AddScoped<ILogOperacaoRepository, LogOperacaoRepository>();
            services.AddScoped<IPendenciasFacialRepository, PendenciasFacialRepository>();
            services.AddScoped<IEquipamentoFacialRepository, EquipamentoFacialRepository>();
            services.AddScoped<IVisitantesRepository, VisitantesRepository>();
            services.AddScoped<IPessoasRepository, PessoasRepository>();
            services.AddScoped<IOperadoresRepository, OperadoresRepository>();
            services.AddScoped<ILicenciamentoRepository, LicenciamentoRepository>();
            services.AddScoped<IFuncoesOperadoresRepository,  FuncoesOperadoresRepository>();
            services.AddScoped<IFuncoesRepository, FuncoesRepository>();
            services.AddScoped<IFotosRepository, FotosRepository>();
            services.AddScoped<IFeriadosRepository, FeriadosRepository>();
            services.AddScoped<IEmpresasRepository, EmpresasRepository>();
            services.AddScoped<IDepartamentosRepository, DepartamentosRepository>();
            services.AddScoped<IConfiguracoesRepository,  ConfiguracoesRepository>();
            services.AddScoped<ICategoriasRepository, CategoriasRepository>();
            services.AddScoped<ICartoesRepository, CartoesRepository>();
            services.AddScoped<IAreasRepository, AreasRepository>();
            #endregion

            // These three live for the application's lifetime and are shared across scopes and
            // threads.
            services.AddSingleton<ISocketService,  SocketService>();
            services.AddSingleton<IGerarArquivoService, GerarArquivoService>();
            services.AddSingleton<IAppSettingsService,  AppSettingsService>();
            // The factory runs at resolve time, so the validator registered just below is already
            // available. GetRequiredService throws if either dependency is not registered.
            services.AddScoped<IExeQueryService>(provider =>
            {
                var connectionStrings = provider.GetRequiredService<ConnectionStrings>();
                var queryValidador = provider.GetRequiredService<ISqlQueryValidator>();

                return new ExeQueryService(connectionStrings, queryValidador);
            });
            services.AddScoped<ISqlQueryValidator, SqlQueryValidator>();

            services.AddScoped<IRTSPService, RTSPService>();
            services.AddSingleton<ICacheService, CacheService>();
            services.AddScoped<ICriptografiaService, CriptografiaService>();
            services.AddScoped<IFacialService, Services.FacialService.FacialService>();
            services.AddScoped<IEmailService, EmailService>();
            
            return services;
        }
    }
}
