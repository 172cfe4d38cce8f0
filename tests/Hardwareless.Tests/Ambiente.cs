extern alias terminais;

using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Data.Sqlite;

namespace Hardwareless.Tests;

/// <summary>
/// One test's world: a SQLite database made from Data/TCONNECT.sql (plus category 1 and the facial
/// row 0 the access log points at), a ControlID terminal stand-in
/// (stubs/Terminais) on a free 127.0.0.1 port, and the Manager Hardwareless API as its Program
/// wires it, on Kestrel at 127.0.0.1 so terminal callbacks arrive from 127.0.0.1, with its
/// connection string pointed at that database.
/// </summary>
sealed class Ambiente : IAsyncDisposable
{
    /// <summary>The smallest JPEG header the stand-in takes for a picture.</summary>
    public static readonly byte[] Jpeg = [0xFF, 0xD8, 0xFF, 0xE0, 0x00, 0x10, 0x4A, 0x46, 0x49, 0x46, 0xFF, 0xD9];

    readonly string _pasta;
    readonly WebApplication _terminal;
    readonly WebApplicationFactory<Program> _api;

    public string Banco { get; }
    public int PortaTerminal { get; }
    /// <summary>Address the terminal rows give for the stand-in.</summary>
    public string IpTerminal => $"127.0.0.1:{PortaTerminal}";
    public HttpClient Http { get; }
    readonly HttpClient _terminalHttp = new();

    Ambiente(string pasta, string banco, int portaTerminal, WebApplication terminal, WebApplicationFactory<Program> api)
    {
        _pasta = pasta;
        Banco = banco;
        PortaTerminal = portaTerminal;
        _terminal = terminal;
        _api = api;
        Http = api.CreateClient();
    }

    public static async Task<Ambiente> IniciarAsync()
    {
        var pasta = Directory.CreateTempSubdirectory("hardwareless-tests-").FullName;
        var banco = Path.Combine(pasta, "TCONNECT.db");
        using (var conexao = new SqliteConnection($"Data Source={banco}"))
        {
            conexao.Open();
            using var comando = conexao.CreateCommand();
            comando.CommandText = File.ReadAllText(Script()) + """
                INSERT INTO TB_CATEGORIA (id_Categoria, dsc_Categoria, ind_Visitante, ind_Ativo) VALUES (1, 'Funcionários', 0, 1);
                """;
            comando.ExecuteNonQuery();
        }

        var porta = PortaLivre();
        var terminal = terminais::Terminais.Terminal.Build(porta);
        await terminal.StartAsync();

        var api = new WebApplicationFactory<Program>().WithWebHostBuilder(b =>
        {
            b.UseSetting("Urls", $"http://127.0.0.1:{PortaLivre()}");
            b.UseSetting("ConnectionStrings:Sqlite", $"Data Source={banco}");
            b.UseSetting("FileLogger:LogsDirectory", Path.Combine(pasta, "Logs"));
        });
        api.UseKestrel();
        api.StartServer();
        return new Ambiente(pasta, banco, porta, terminal, api);
    }

    static string Script([CallerFilePath] string aqui = "")
        => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(aqui)!, "..", "..", "Data", "TCONNECT.sql"));

    static int PortaLivre()
    {
        using var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        return ((IPEndPoint)socket.LocalEndpoint).Port;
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

    public object? Valor(string sql, params object?[] valores)
    {
        using var conexao = new SqliteConnection($"Data Source={Banco}");
        conexao.Open();
        using var comando = conexao.CreateCommand();
        comando.CommandText = sql;
        for (var i = 0; i < valores.Length; i++)
            comando.Parameters.AddWithValue($"@p{i}", valores[i] ?? DBNull.Value);
        return comando.ExecuteScalar();
    }

    /// <summary>
    /// A terminal row (enabled, SecBox, model 1) with portal 1 on the area; returns its id.
    /// </summary>
    public int Terminal(string ip, string descricao = "Portaria", int area = 901, bool secBox = true, bool passagemAuto = false, bool baixaVisitante = false)
    {
        Sql("""
            INSERT INTO Hardwareless (Descricao, Habilitado, Ip, Usuario, Senha, Face, Proximidade, QrCode, IdModelo, SecBox, TempoRele, IpServer, PortaServer, EmpNumero, Template)
            VALUES (@p0, 1, @p1, 'admin', 'admin', 1, 1, 1, 1, @p2, 5000, '127.0.0.1', 16500, '1', 0)
            """, descricao, ip, secBox);
        var id = Convert.ToInt32(Valor("SELECT Id FROM Hardwareless WHERE Ip = @p0", ip));
        Sql("INSERT INTO HardwarelessLinkPortalAmbiente (IdHardwareless, PortalId, AmbNumero, PassagemAuto, BaixaVisitante, BaixaProvisorio) VALUES (@p0, 1, @p1, @p2, @p3, 0)",
            id, area, passagemAuto, baixaVisitante);
        return id;
    }

    /// <summary>
    /// Area 901 and an access schedule 901 (days Sunday..Saturday as "1111111", "HHmm" window).
    /// </summary>
    public void Area(int antiDuplaEntrada = 0, string dias = "1111111", string inicio = "0000", string fim = "2359")
    {
        Sql("INSERT INTO TB_AREA (id_Area, dsc_Area, ind_Ativo, ind_AntiDuplaEntrada, ind_Externo) VALUES (901, 'Recepção', 1, @p0, 0)", antiDuplaEntrada);
        Sql("""
            INSERT INTO TB_ACESSO (id_Acesso, dsc_Acesso, ind_Domingo, ind_Segunda, ind_Terca, ind_Quarta, ind_Quinta, ind_Sexta, ind_Sabado, hr_HoraInicial, hr_HoraFinal)
            VALUES (901, 'Horário', @p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)
            """, dias[0] - '0', dias[1] - '0', dias[2] - '0', dias[3] - '0', dias[4] - '0', dias[5] - '0', dias[6] - '0', inicio, fim);
    }

    /// <summary>
    /// A person with one card (internal number "1" + PIN), linked to area 901 and schedule 901
    /// unless told otherwise.
    /// </summary>
    public void Pessoa(string pin, string nome = "Ana", int cartaoAtivo = 1, string validade = "20991231", int tipoCartao = 1,
        bool naArea = true, int? areaAtual = null, byte[]? foto = null)
    {
        Sql("""
            INSERT INTO TB_PESSOA (PIN, id_Categoria, id_AreaAtual, dsc_Nome, ind_Ativo, ind_Visitante, ind_DadosSensiveis, ind_Termo, ind_DuplaEntrada)
            VALUES (@p0, 1, @p1, @p2, 1, 0, 0, 0, 0)
            """, pin, areaAtual, nome);
        Sql("INSERT INTO TB_CARTAO (id_TipoCartao, PIN, dsc_Numero, dsc_Interno, dt_Validade, ind_Ativo) VALUES (@p0, @p1, @p2, @p2, @p3, @p4)",
            tipoCartao, pin, "1" + pin, validade, cartaoAtivo);
        Sql("INSERT INTO TB_PESSOAACESSO (id_Acesso, PIN) VALUES (901, @p0)", pin);
        if (naArea)
            Sql("INSERT INTO TB_AREAPESSOA (id_Area, PIN) VALUES (901, @p0)", pin);
        if (foto != null)
            Sql("INSERT INTO TB_FOTO (PIN, dsc_HashFoto, dsc_Sequencia) VALUES (@p0, @p1, 1)", pin, foto);
    }

    /// <summary>Logs into the stand-in as a client would and reads one object table.</summary>
    public async Task<JsonArray> ObjetosDoTerminal(string objeto)
    {
        var url = $"http://{IpTerminal}";
        var login = await _terminalHttp.PostAsJsonAsync($"{url}/login.fcgi", new { login = "admin", password = "admin" });
        var sessao = (await login.Content.ReadFromJsonAsync<JsonObject>())!["session"]!.GetValue<string>();
        var resposta = await _terminalHttp.PostAsJsonAsync($"{url}/load_objects.fcgi?session={sessao}", new { @object = objeto });
        return (JsonArray)(await resposta.Content.ReadFromJsonAsync<JsonObject>())![objeto]!;
    }

    /// <summary>The settings written to the stand-in (GET /_store).</summary>
    public async Task<JsonObject> ConfiguracaoDoTerminal()
        => (JsonObject)(await _terminalHttp.GetFromJsonAsync<JsonObject>($"http://{IpTerminal}/_store"))!["config"]!;

    public async ValueTask DisposeAsync()
    {
        Http.Dispose();
        _terminalHttp.Dispose();
        await _api.DisposeAsync();
        await _terminal.DisposeAsync();
        SqliteConnection.ClearAllPools();
        try { Directory.Delete(_pasta, true); } catch (IOException) { }
    }
}
