extern alias terminais;

using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using MediatR;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json.Linq;
using PeldeTor.Application.Behaviors;
using PeldeTor.Domain.Interfaces.Services;
using Quartz;
using Quartz.Impl;
using Quartz.Spi;
using Store = terminais::Terminais.Store;

// The services read ./appsettings.json from the current directory, and the API keeps terminal
// state in static maps: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PeldeTor.Servidor.Tests;

/// <summary>
/// One test's world: a temp folder as current directory holding a copy of the Servidor's
/// appsettings.json (terminal timeout 5 s, so a terminal that does not answer is seen off quickly)
/// and a fresh SQLite database made from Data/TCONNECT.sql; the Servidor's registrations as its
/// Program makes them (AddDependencyInjection over that configuration), behind the licence gate.
/// On request, the T-Connect API as its Program wires it, on Kestrel at 127.0.0.1, without
/// LicensePipelineBehavior, and the terminal stand-in (stubs/Terminais) on a free port.
/// </summary>
sealed class Ambiente : IAsyncDisposable
{
    readonly string _diretorioAnterior = Directory.GetCurrentDirectory();
    readonly IHost _servidor;
    WebApplicationFactory<HideSessionMiddleware>? _api;
    WebApplication? _terminal;

    public string Pasta { get; } = Directory.CreateTempSubdirectory("peldetor-servidor-tests-").FullName;
    public string Banco => Path.Combine(Pasta, "TCONNECT.db");
    public IServiceProvider Servicos => _servidor.Services;
    public IServiceProvider ServicosApi => _api!.Services;
    public Store Terminal => _terminal!.Services.GetRequiredService<Store>();
    public int PortaTerminal { get; } = PortaLivre();

    public Ambiente()
    {
        var configuracao = JObject.Parse(File.ReadAllText(Raiz("001_PeldeTorServidor", "appsettings.json")));
        configuracao["API"]!["timeoutFacial"] = 5;
        File.WriteAllText(Path.Combine(Pasta, "appsettings.json"), configuracao.ToString());
        Sql(File.ReadAllText(Raiz("Data", "TCONNECT.sql")));
        Directory.SetCurrentDirectory(Pasta);

        var builder = Host.CreateApplicationBuilder(new HostApplicationBuilderSettings
        {
            ContentRootPath = Pasta,
            Args = [$"--ConnectionStrings:Sqlite=Data Source={Banco}"],
        });
        builder.Services.AddDependencyInjection(builder.Configuration);
        _servidor = builder.Build();
    }

    /// <summary>The API on a free port; API.Call is pointed at it as Program points it at API:Endereco.</summary>
    public void IniciarApi()
    {
        var porta = PortaLivre();
        _api = new WebApplicationFactory<HideSessionMiddleware>().WithWebHostBuilder(b =>
        {
            b.UseSetting("Urls", $"http://127.0.0.1:{porta}");
            b.UseSetting("ConnectionStrings:Sqlite", $"Data Source={Banco}");
            b.ConfigureTestServices(s => s.Remove(s.Single(d => d.ServiceType == typeof(IPipelineBehavior<,>) && d.ImplementationType == typeof(LicensePipelineBehavior<,>))));
        });
        Directory.SetCurrentDirectory(_diretorioAnterior);
        _api.UseKestrel();
        _api.StartServer();
        Directory.SetCurrentDirectory(Pasta);
        Worker._apiEndereco = $"http://127.0.0.1:{porta}/";
    }

    /// <summary>The terminal stand-in on its port, with an empty memory, as a terminal coming up.</summary>
    public async Task LigarTerminalAsync()
    {
        _terminal = terminais::Terminais.Terminal.Build(PortaTerminal);
        await _terminal.StartAsync();
    }

    public async Task DesligarTerminalAsync()
    {
        await _terminal!.DisposeAsync();
        _terminal = null;
    }

    /// <summary>
    /// A Dahua terminal row on the stand-in's port (password stored as CriptografiaService writes
    /// it), active and tied to area 1; with category 1 and area 1 for the people of the test.
    /// </summary>
    public void CriarTerminal()
    {
        using var escopo = Servicos.CreateScope();
        var senha = escopo.ServiceProvider.GetRequiredService<ICriptografiaService>().Criptografar("admin");
        Sql("""
            INSERT INTO TB_CATEGORIA (id_Categoria, dsc_Categoria, ind_Visitante, ind_Ativo) VALUES (1, 'Funcionários', 0, 1);
            INSERT INTO TB_AREA (id_Area, dsc_Area, ind_Ativo, ind_AntiDuplaEntrada, ind_Externo) VALUES (1, 'Portaria', 1, 0, 0);
            INSERT INTO TB_EQUIPAMENTOFACIAL (id_Facial, dsc_Facial, id_TipoFacial, dsc_URL, ind_Ativo, dsc_Porta, dsc_User, dsc_Senha,
                ind_PassagemAutomatica, ind_TempoRele, ind_BaixaAutomaticaVisitante, ind_BaixaAutomaticaProvisorio)
            VALUES (1, 'Entrada', 3, '127.0.0.1', 1, @p0, 'admin', @p1, 0, 3, 0, 0);
            INSERT INTO TB_AREAEQUIPAMENTOFACIAL (id_Area, id_Facial) VALUES (1, 1);
            """, PortaTerminal.ToString(), senha);
    }

    /// <summary>A person of category 1 in area 1 with one permanent card.</summary>
    public void CriarPessoa(string pin, string nome, string interno, string validade)
        => Sql("""
            INSERT INTO TB_PESSOA (PIN, id_Categoria, dsc_Nome, ind_Ativo, ind_Visitante, ind_DadosSensiveis, ind_Termo, ind_DuplaEntrada) VALUES (@p0, 1, @p1, 1, 0, 0, 0, 0);
            INSERT INTO TB_AREAPESSOA (id_Area, PIN) VALUES (1, @p0);
            INSERT INTO TB_CARTAO (id_TipoCartao, PIN, dsc_Numero, dsc_Interno, dt_Validade, ind_Ativo) VALUES (1, @p0, @p2, @p2, @p3, 1);
            """, pin, nome, interno, validade);

    /// <summary>Runs the job as Quartz's DI job factory makes it: built in a scope of the Servidor's services.</summary>
    public async Task ExecutarAsync<TJob>() where TJob : IJob
    {
        using var escopo = Servicos.CreateScope();
        var job = ActivatorUtilities.CreateInstance<TJob>(escopo.ServiceProvider);
        var gatilho = (IOperableTrigger)TriggerBuilder.Create().StartNow().Build();
        var disparo = new TriggerFiredBundle(JobBuilder.Create<TJob>().Build(), gatilho, null, false, DateTimeOffset.UtcNow, null, null, null);
        await job.Execute(new JobExecutionContextImpl(null!, disparo, job));
    }

    public static string Raiz(string pasta, string arquivo, [CallerFilePath] string aqui = "")
        => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(aqui)!, "..", "..", pasta, arquivo));

    public static int PortaLivre()
    {
        using var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        return ((IPEndPoint)socket.LocalEndpoint).Port;
    }

    /// <summary>Runs SQL on the test database; @p0, @p1... take the values.</summary>
    public void Sql(string sql, params object?[] valores) => Executar(sql, valores, c => c.ExecuteNonQuery());

    public object? Valor(string sql, params object?[] valores) => Executar(sql, valores, c => c.ExecuteScalar());

    T Executar<T>(string sql, object?[] valores, Func<SqliteCommand, T> executar)
    {
        using var conexao = new SqliteConnection($"Data Source={Banco}");
        conexao.Open();
        using var comando = conexao.CreateCommand();
        comando.CommandText = sql;
        for (var i = 0; i < valores.Length; i++)
            comando.Parameters.AddWithValue($"@p{i}", valores[i] ?? DBNull.Value);
        return executar(comando);
    }

    public async ValueTask DisposeAsync()
    {
        if (_terminal != null) await _terminal.DisposeAsync();
        _api?.Dispose();
        _servidor.Dispose();
        Directory.SetCurrentDirectory(_diretorioAnterior);
        SqliteConnection.ClearAllPools();
        try { Directory.Delete(Pasta, true); } catch (IOException) { }
    }
}
