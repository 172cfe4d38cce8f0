/*
 * Configures and starts the web host. ApplicationDbContext uses SQLite or SQL Server depending on
 * configuration. Typed and named HttpClients are registered with identical timeout and pooling
 * values, read once at startup into controlIdSettings. Services and repositories are scoped per
 * request, and the file logger is a singleton. Swagger, CORS and controllers are then enabled, and
 * a startup entry is logged before the server starts listening.
 */
using Hardwareless.Application.Interfaces;
using Hardwareless.Application.Interfaces.ControlID;
using Hardwareless.Application.Services;
using Hardwareless.Application.Services.ControlID;
using Hardwareless.Domain.Interfaces;
using Hardwareless.Infra.Data;
using Hardwareless.Infra.ExternalServices;
using Hardwareless.Infra.Repositories;
using Hardwareless.Infra.Settings;
using Microsoft.EntityFrameworkCore;

var builder = WebApplication.CreateBuilder(args);
// Bound eagerly because the HttpClient lambdas below need plain values. If the section is missing,
// a default-constructed settings object supplies whatever defaults its class defines.
var controlIdSettings = builder.Configuration.GetSection("ControlIdApi").Get<ControlIdApiSettings>() ?? new ControlIdApiSettings();

// Contexto
var provider = builder.Configuration.GetValue<string>("ConnectionStrings:Provider")?.Trim();
// The options lambda runs when a context is created, not at startup. An unknown or missing
// provider therefore throws on the first request that needs the database.
builder.Services.AddDbContext<ApplicationDbContext>(options =>
{
    // The comparison ignores case, so "sqlite" or "SQLITE" select this branch; surrounding spaces
    // were already trimmed.
    if (string.Equals(provider, "Sqlite", StringComparison.OrdinalIgnoreCase))
    {
        // The |DataDirectory| token becomes the application's base directory, e.g. "Data
        // Source=|DataDirectory|app.db" resolves to app.db beside the executable.
        var sqliteConnection = builder.Configuration
            .GetConnectionString("Sqlite")
            ?.Replace("|DataDirectory|", AppContext.BaseDirectory);

        options.UseSqlite(sqliteConnection);
    }
    else if (string.Equals(provider, "SqlServer", StringComparison.OrdinalIgnoreCase))
    {
        options.UseSqlServer(builder.Configuration.GetConnectionString("SqlServer"));
    }
    else
    {
        throw new InvalidOperationException("ConnectionStrings:Provider deve ser 'SqlServer' ou 'Sqlite'.");
    }
}, ServiceLifetime.Scoped);

//Adicionar configurações do ControlID 
builder.Services.Configure<ControlIdApiSettings>(
    builder.Configuration.GetSection("ControlIdApi")
);

// HttpClient específico para login
builder.Services.AddHttpClient<ILoginService, LoginService>()
    .ConfigureHttpClient(client =>
    {
        // Timeout caps the whole request using the user-load value, while ConnectTimeout below
        // limits only opening the connection.
        client.Timeout = TimeSpan.FromSeconds(controlIdSettings.TimeoutCargaUsuariosSeconds);
    })
    .ConfigurePrimaryHttpMessageHandler(() => new SocketsHttpHandler
    {
        PooledConnectionLifetime = TimeSpan.FromMinutes(5),
        PooledConnectionIdleTimeout = TimeSpan.FromMinutes(2),
        MaxConnectionsPerServer = controlIdSettings.MaxConexoesPorEquipamento,
        ConnectTimeout = TimeSpan.FromSeconds(controlIdSettings.TimeoutSeconds)
    });

// Each registration gets its own handler, so MaxConnectionsPerServer caps connections per client
// type, not across all clients combined. Pooled connections are recycled after 5 minutes and
// closed after 2 idle minutes.
builder.Services.AddHttpClient<IHttpService, HttpService>()
    .ConfigureHttpClient(client =>
    {
        client.Timeout = TimeSpan.FromSeconds(controlIdSettings.TimeoutCargaUsuariosSeconds);
    })
    .ConfigurePrimaryHttpMessageHandler(() => new SocketsHttpHandler
    {
        PooledConnectionLifetime = TimeSpan.FromMinutes(5),
        PooledConnectionIdleTimeout = TimeSpan.FromMinutes(2),
        MaxConnectionsPerServer = controlIdSettings.MaxConexoesPorEquipamento,
        ConnectTimeout = TimeSpan.FromSeconds(controlIdSettings.TimeoutSeconds)
    });

// HttpClient específico para IEventoTConnectHttpService
builder.Services.AddHttpClient<IEventoTConnectHttpService, EventoTConnectHttpService>()
    .ConfigureHttpClient(client =>
    {
        client.Timeout = TimeSpan.FromSeconds(controlIdSettings.TimeoutCargaUsuariosSeconds);
    })
    .ConfigurePrimaryHttpMessageHandler(() => new SocketsHttpHandler
    {
        PooledConnectionLifetime = TimeSpan.FromMinutes(5),
        PooledConnectionIdleTimeout = TimeSpan.FromMinutes(2),
        MaxConnectionsPerServer = controlIdSettings.MaxConexoesPorEquipamento,
        ConnectTimeout = TimeSpan.FromSeconds(controlIdSettings.TimeoutSeconds)
    });


// A named client with no typed wrapper: consumers obtain it via
// IHttpClientFactory.CreateClient("ControlIdApi") and get the same timeout and pooling values.
builder.Services.AddHttpClient(
    "ControlIdApi"
).ConfigureHttpClient(client =>
{
    client.Timeout = TimeSpan.FromSeconds(controlIdSettings.TimeoutCargaUsuariosSeconds);
})
.ConfigurePrimaryHttpMessageHandler(() => new SocketsHttpHandler
{
    PooledConnectionLifetime = TimeSpan.FromMinutes(5),
    PooledConnectionIdleTimeout = TimeSpan.FromMinutes(2),
    MaxConnectionsPerServer = controlIdSettings.MaxConexoesPorEquipamento,
    ConnectTimeout = TimeSpan.FromSeconds(controlIdSettings.TimeoutSeconds)
});

// Services ControlID
builder.Services.AddScoped<IRegraAcessoService, RegraAcessoService>();
// Scoped lifetime gives one instance per HTTP request, matching the scoped ApplicationDbContext
// these services and repositories may depend on.
builder.Services.AddScoped<IUsuarioService, UsuarioService>();
builder.Services.AddScoped<IModoOnlineService, ModoOnlineService>();
builder.Services.AddScoped<IHardwarelessService, HardwarelessService>();
builder.Services.AddScoped<ILicencaService, LicencaService>();

// Repositories
builder.Services.AddScoped<IHardwarelessRepository, HardwarelessRepository>();
builder.Services.AddScoped<IHardwarelessLinkPortalAmbienteRepository, HardwarelessLinkPortalAmbienteRepository>();
builder.Services.AddScoped<IHardwarelessLicenciamentoRepository, HardwarelessLicenciamentoRepository>();
builder.Services.AddScoped<ILogAcessoRepository, LogAcessoRepository>();
builder.Services.AddScoped<IIdentificadorRepository, IdentificadorRepository>();
builder.Services.AddScoped<IPessoaRepository, PessoaRepository>();
builder.Services.AddScoped<IFaixaHorariaRepository, FaixaHorariaRepository>();
builder.Services.AddScoped<IAmbienteRepository, AmbienteRepository>();
builder.Services.AddScoped<IValidacaoAcessoRepository, ValidacaoAcessoRepository>();
builder.Services.AddScoped<ILogAcessoService, LogAcessoService>();

// Serviços principais
builder.Services.AddSingleton<IFileLoggerService, FileLoggerService>();

// CORS
builder.Services.AddCors(options =>
{
    // This policy takes effect only where UseCors("foo") names it below. Inside the lambda,
    // builder is the CORS policy builder, not the outer WebApplicationBuilder.
    options.AddPolicy("foo", builder =>
    {
        builder.AllowAnyOrigin()
               .AllowAnyMethod()
               .AllowAnyHeader();
    });
});

// Swagger/OpenAPI
builder.Services.AddControllers();
builder.Services.AddEndpointsApiExplorer();
builder.Services.AddSwaggerGen(options =>
{
    options.SwaggerDoc("v1", new Microsoft.OpenApi.Models.OpenApiInfo
    {
        Title = "Manager Hardwareless API",
        Version = "v1.1.8",
        Description = "API para gerenciamento de terminais Hardwareless e controle de acesso Galrenix",
        Contact = new Microsoft.OpenApi.Models.OpenApiContact
        {
            Name = "Suporte Técnico",
            Email = "suporte@suporte.example"
        }
    });

    // Incluir comentários XML na documentação
    var xmlFile = $"{System.Reflection.Assembly.GetExecutingAssembly().GetName().Name}.xml";
    // The file name comes from the assembly name and must be present in the base directory, since
    // IncludeXmlComments reads it to put the controllers' summaries into the document.
    var xmlPath = Path.Combine(AppContext.BaseDirectory, xmlFile);
    options.IncludeXmlComments(xmlPath);
});

var app = builder.Build();

// Swagger disponível em todos os ambientes
app.UseSwagger();
app.UseSwaggerUI(options =>
{
    options.SwaggerEndpoint("/swagger/v1/swagger.json", "Manager Hardwareless API v1");
    // The UI is served at /swagger. The JSON path above must match the "v1" document name
    // registered in AddSwaggerGen.
    options.RoutePrefix = "swagger";
    options.DocumentTitle = "Manager Hardwareless - Documentação da API";
    // Shows how long each try-it-out call took in the UI.
    options.DisplayRequestDuration();
});

app.MapControllers();
app.UseCors("foo");
app.UseAuthorization();

// Log de inicialização
var logger = app.Services.GetRequiredService<IFileLoggerService>();
// The logger is a singleton, so it can be resolved from the root provider here before any request
// scope exists.
await logger.LogAsync("SISTEMA", $"Aplicação iniciada com sucesso - Ambiente: {app.Environment.EnvironmentName}");

// Blocks until the host shuts down.
app.Run();
