using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using MediatR;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using PeldeTor.Application.Behaviors;
using PeldeTor.Domain.Interfaces.Services;

// The API keeps sessions and online operators in static maps keyed by the client's IP, and the
// services read ./appsettings.json from the current directory: one host at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PeldeTor.API.Tests;

/// <summary>
/// The T-Connect API as its Program wires it, on Kestrel at 127.0.0.1 (a free port), over a fresh
/// SQLite database made from Data/TCONNECT.sql. Content root and current directory are a temp
/// folder holding a copy of 012_PeldeTor/appsettings.json, so the services that read
/// ./appsettings.json find it and Settings rewrites the copy only.
/// </summary>
sealed class ApiTConnect : IDisposable
{
    public const string Admin = "admin";

    readonly string _pasta;
    readonly string _diretorioAnterior;
    readonly WebApplicationFactory<Program> _api;

    public string Banco { get; }
    /// <summary>Client of the API; the session follows the client's IP (HideSessionMiddleware).</summary>
    public HttpClient Http { get; }
    public IServiceProvider Services => _api.Services;

    /// <summary>The program as started: the licence check is in force.</summary>
    public static ApiTConnect Iniciar() => new(null);

    /// <summary>
    /// The program's registrations without LicensePipelineBehavior; <paramref name="servicos"/>
    /// may replace more, for example ILicenciamentoRepository by a double answering licensed.
    /// </summary>
    public static ApiTConnect IniciarAtrasDaLicenca(Action<IServiceCollection>? servicos = null) => new(s =>
    {
        s.Remove(s.Single(d => d.ServiceType == typeof(IPipelineBehavior<,>) && d.ImplementationType == typeof(LicensePipelineBehavior<,>)));
        servicos?.Invoke(s);
    });

    ApiTConnect(Action<IServiceCollection>? servicos)
    {
        _pasta = Directory.CreateTempSubdirectory("peldetor-api-tests-").FullName;
        File.Copy(Raiz("012_PeldeTor", "appsettings.json"), Path.Combine(_pasta, "appsettings.json"));
        Banco = Path.Combine(_pasta, "TCONNECT.db");
        using (var conexao = new SqliteConnection($"Data Source={Banco}"))
        {
            conexao.Open();
            using var comando = conexao.CreateCommand();
            comando.CommandText = File.ReadAllText(Raiz("Data", "TCONNECT.sql"));
            comando.ExecuteNonQuery();
        }

        _api = new WebApplicationFactory<Program>().WithWebHostBuilder(b =>
        {
            b.UseContentRoot(_pasta);
            b.UseSetting("Urls", $"http://127.0.0.1:{PortaLivre()}");
            b.UseSetting("ConnectionStrings:Sqlite", $"Data Source={Banco}");
            if (servicos != null) b.ConfigureTestServices(servicos);
        });
        _api.UseKestrel();
        _api.StartServer();
        // After the start: the factory finds its manifest in the current directory.
        _diretorioAnterior = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(_pasta);
        Http = _api.CreateClient();
    }

    static string Raiz(string pasta, string arquivo, [CallerFilePath] string aqui = "")
        => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(aqui)!, "..", "..", pasta, arquivo));

    static int PortaLivre()
    {
        using var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        return ((IPEndPoint)socket.LocalEndpoint).Port;
    }

    /// <summary>
    /// POST /Auth/Login; the password goes encoded as the front sends it (CriptografiaService).
    /// </summary>
    public Task<(HttpStatusCode Status, JsonNode? Corpo)> LoginAsync(string usuario = Admin, string senha = Admin)
    {
        using var escopo = Services.CreateScope();
        var criptografia = escopo.ServiceProvider.GetRequiredService<ICriptografiaService>();
        return PostAsync("/Auth/Login", new { usuario, senha = criptografia.Criptografar(senha) });
    }

    public Task<(HttpStatusCode Status, JsonNode? Corpo)> GetAsync(string url)
        => EnviarAsync(new HttpRequestMessage(HttpMethod.Get, url));

    public Task<(HttpStatusCode Status, JsonNode? Corpo)> PostAsync(string url, object corpo)
        => EnviarAsync(new HttpRequestMessage(HttpMethod.Post, url) { Content = JsonContent.Create(corpo) });

    public Task<(HttpStatusCode Status, JsonNode? Corpo)> PutAsync(string url, object corpo)
        => EnviarAsync(new HttpRequestMessage(HttpMethod.Put, url) { Content = JsonContent.Create(corpo) });

    public Task<(HttpStatusCode Status, JsonNode? Corpo)> DeleteAsync(string url)
        => EnviarAsync(new HttpRequestMessage(HttpMethod.Delete, url));

    async Task<(HttpStatusCode, JsonNode?)> EnviarAsync(HttpRequestMessage pedido)
    {
        using var resposta = await Http.SendAsync(pedido);
        var texto = await resposta.Content.ReadAsStringAsync();
        return (resposta.StatusCode, string.IsNullOrWhiteSpace(texto) ? null : JsonNode.Parse(texto));
    }

    /// <summary>Runs SQL on the test database; @p0, @p1... take the values.</summary>
    public void Sql(string sql, params object?[] valores)
    {
        using var conexao = new SqliteConnection($"Data Source={Banco}");
        conexao.Open();
        using var comando = conexao.CreateCommand();
        comando.CommandText = sql;
        for (var i = 0; i < valores.Length; i++)
            comando.Parameters.AddWithValue($"@p{i}", valores[i] ?? DBNull.Value);
        comando.ExecuteNonQuery();
    }

    public void Dispose()
    {
        Http.Dispose();
        _api.Dispose();
        Directory.SetCurrentDirectory(_diretorioAnterior);
        SqliteConnection.ClearAllPools();
        try { Directory.Delete(_pasta, true); } catch (IOException) { }
    }
}
