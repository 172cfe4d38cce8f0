extern alias terminais;

using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using Terminais = terminais::Terminais;

namespace PeldeTor.API.Tests;

/// <summary>
/// One test's world for the facial jobs: the API behind the licence check with the licensed
/// facial modules (LicencaDeTeste), logged in as admin, and a terminal stand-in (stubs/Terminais)
/// on a free 127.0.0.1 port that the terminal rows point at.
/// </summary>
sealed class AmbienteFacial : IAsyncDisposable
{
    /// <summary>A small JPEG: the stand-ins take only real pictures, and the API resizes it.</summary>
    public static readonly byte[] Jpeg = CriarJpeg();

    readonly WebApplication? _terminal;
    readonly TcpListener? _terminalDesligado;
    readonly HttpClient _terminalHttp = new();

    public ApiTConnect Api { get; }
    /// <summary>Port of the terminal the rows point at.</summary>
    public int Porta { get; }

    AmbienteFacial(ApiTConnect api, int porta, WebApplication? terminal, TcpListener? terminalDesligado)
    {
        Api = api;
        Porta = porta;
        _terminal = terminal;
        _terminalDesligado = terminalDesligado;
    }

    /// <param name="terminalLigado">
    /// false: the port takes connections but nothing ever answers, as a terminal that is off, and
    /// the API waits 1 s (timeoutFacial) for it.
    /// </param>
    public static async Task<AmbienteFacial> IniciarAsync(bool terminalLigado = true)
    {
        var porta = PortaLivre();
        WebApplication? terminal = null;
        TcpListener? desligado = null;
        if (terminalLigado)
        {
            terminal = Terminais.Terminal.Build(porta);
            await terminal.StartAsync();
        }
        else
        {
            desligado = new TcpListener(IPAddress.Loopback, porta);
            desligado.Start();
        }
        var api = ApiTConnect.IniciarAtrasDaLicenca(s => s.AddScoped<ILicenciamentoRepository, LicencaDeTeste>());
        var ambiente = new AmbienteFacial(api, porta, terminal, desligado);
        if (!terminalLigado)
            ambiente.ConfigurarApi("timeoutFacial", 1);
        await api.LoginAsync();
        return ambiente;
    }

    static int PortaLivre()
    {
        using var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        return ((IPEndPoint)socket.LocalEndpoint).Port;
    }

    static byte[] CriarJpeg()
    {
        using var imagem = new SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgb24>(16, 16, new SixLabors.ImageSharp.PixelFormats.Rgb24(200, 120, 40));
        using var memoria = new MemoryStream();
        SixLabors.ImageSharp.ImageExtensions.SaveAsJpeg(imagem, memoria);
        return memoria.ToArray();
    }

    /// <summary>Sets one APISettings value in the API's appsettings.json, which it reads on each use.</summary>
    public void ConfigurarApi(string chave, JsonNode valor)
    {
        var arquivo = Path.Combine(Path.GetDirectoryName(Api.Banco)!, "appsettings.json");
        var json = JsonNode.Parse(File.ReadAllText(arquivo))!;
        json["APISettings"]![chave] = valor;
        File.WriteAllText(arquivo, json.ToJsonString());
    }

    /// <summary>The password as the front sends it and the terminal rows keep it.</summary>
    public string Criptografar(string texto)
    {
        using var escopo = Api.Services.CreateScope();
        return escopo.ServiceProvider.GetRequiredService<ICriptografiaService>().Criptografar(texto);
    }

    /// <summary>
    /// Area 1 "Recepção", schedule 1 (every day and holidays, inicio–fim), schedule 2 (no day),
    /// category 1 (admin may change it), company 1, department 1 and a holiday on 2024-12-25.
    /// </summary>
    public void Cadastros(int antiDuplaEntrada = 0, string inicio = "0000", string fim = "2359")
    {
        Api.Sql("INSERT INTO TB_AREA (id_Area, dsc_Area, ind_Ativo, ind_AntiDuplaEntrada, ind_Externo) VALUES (1, 'Recepção', 1, @p0, 0)", antiDuplaEntrada);
        Api.Sql("""
            INSERT INTO TB_ACESSO (id_Acesso, dsc_Acesso, ind_Domingo, ind_Segunda, ind_Terca, ind_Quarta, ind_Quinta, ind_Sexta, ind_Sabado, ind_Feriado, ind_DuplaEntrada, hr_HoraInicial, hr_HoraFinal)
            VALUES (1, 'Comercial', 1, 1, 1, 1, 1, 1, 1, 1, 0, @p0, @p1), (2, 'Nunca', 0, 0, 0, 0, 0, 0, 0, 0, 0, '0000', '2359')
            """, inicio, fim);
        Api.Sql("INSERT INTO TB_CATEGORIA (id_Categoria, dsc_Categoria, ind_Visitante, ind_Ativo) VALUES (1, 'Funcionários', 0, 1)");
        Api.Sql("INSERT INTO TB_CATEGORIAOPERADOR (id_Categoria, id_Operador, ind_Ler, ind_Alterar, ind_Incluir, ind_Deletar) VALUES (1, 1, 1, 1, 1, 1)");
        Api.Sql("INSERT INTO TB_EMPRESA (id_Empresa, dsc_Empresa, ind_Ativo) VALUES (1, 'Empresa', 1)");
        Api.Sql("INSERT INTO TB_DEPARTAMENTO (id_Departamento, dsc_Departamento, ind_Ativo) VALUES (1, 'Portaria', 1)");
        Api.Sql("INSERT INTO TB_FERIADO (dsc_Feriado, dt_feriado, ind_Ativo) VALUES ('Natal', '20241225', 1)");
    }

    /// <summary>
    /// A terminal row of the given type (2 Hikvision, 3 Dahua) at the stand-in's port, linked to
    /// area 1 (unless comArea is false) and to the given schedules (schedule 1 by default); returns its id.
    /// </summary>
    public int Equipamento(int tipo, string url = "127.0.0.1", string descricao = "Portaria", short validacaoOnline = 0,
        short passagemAutomatica = 1, short ativo = 1, bool comArea = true, int[]? acessos = null)
    {
        Api.Sql("""
            INSERT INTO TB_EQUIPAMENTOFACIAL (dsc_Facial, id_TipoFacial, dsc_URL, ind_Ativo, dsc_Porta, dsc_User, dsc_Senha, ind_PassagemAutomatica,
                ind_TempoRele, ind_BaixaAutomaticaVisitante, ind_BaixaAutomaticaProvisorio, dsc_ServidorEventos, dsc_Series, ind_ValidacaoOnline)
            VALUES (@p0, @p1, @p2, @p3, @p4, 'admin', @p5, @p6, 3, 0, 0, '127.0.0.1', 'DS-K1T671', @p7)
            """, descricao, tipo, url, ativo, Porta.ToString(), Criptografar("admin"), passagemAutomatica, validacaoOnline);
        var id = Convert.ToInt32(Valor("SELECT id_Facial FROM TB_EQUIPAMENTOFACIAL WHERE dsc_Facial = @p0", descricao));
        if (comArea)
            Api.Sql("INSERT INTO TB_AREAEQUIPAMENTOFACIAL (id_Area, id_Facial) VALUES (1, @p0)", id);
        foreach (var acesso in acessos ?? [1])
            Api.Sql("INSERT INTO TB_EQUIPAMENTOFACIALACESSO (id_Acesso, id_Facial) VALUES (@p0, @p1)", acesso, id);
        return id;
    }

    /// <summary>
    /// A person with one permanent card (number and internal number "1" + PIN), linked to area 1
    /// and to the schedule, and a photo when given.
    /// </summary>
    public void Pessoa(string pin, string nome = "Ana", byte[]? foto = null, short ativo = 1, bool comCartao = true, short cartaoAtivo = 1,
        string validade = "20991231", bool naArea = true, int? areaAtual = null, int acesso = 1)
    {
        Api.Sql("""
            INSERT INTO TB_PESSOA (PIN, id_Categoria, id_Empresa, id_Departamento, id_AreaAtual, dsc_Nome, ind_Ativo, ind_Visitante, ind_DadosSensiveis, ind_Termo, ind_DuplaEntrada)
            VALUES (@p0, 1, 1, 1, @p1, @p2, @p3, 0, 0, 0, 0)
            """, pin, areaAtual, nome, ativo);
        if (comCartao)
            Api.Sql("INSERT INTO TB_CARTAO (id_TipoCartao, PIN, dsc_Numero, dsc_Interno, dt_Validade, ind_Ativo) VALUES (1, @p0, @p1, @p1, @p2, @p3)",
                pin, "1" + pin, validade, cartaoAtivo);
        Api.Sql("INSERT INTO TB_PESSOAACESSO (id_Acesso, PIN) VALUES (@p0, @p1)", acesso, pin);
        if (naArea)
            Api.Sql("INSERT INTO TB_AREAPESSOA (id_Area, PIN) VALUES (1, @p0)", pin);
        if (foto != null)
            Api.Sql("INSERT INTO TB_FOTO (PIN, dsc_HashFoto, dsc_Sequencia) VALUES (@p0, @p1, 1)", pin, foto);
    }

    /// <summary>
    /// A person enrolled at the terminal itself, with a face (Hikvision: in face library blackFD 1).
    /// </summary>
    public void PessoaNoTerminal(string id, string nome, bool hikvision)
    {
        var store = _terminal!.Services.GetRequiredService<Terminais.Store>();
        lock (store.Lock)
        {
            store.Users.Add(new Terminais.User { Id = id, Name = nome });
            if (hikvision)
                store.FaceLibs.Add(new Terminais.FaceLib { FDID = "1", FaceLibType = "blackFD", Name = "Faces" });
            store.Faces.Add(new Terminais.Face { UserId = id, Name = nome, FaceLibType = hikvision ? "blackFD" : null, FDID = hikvision ? "1" : null, Photo = Jpeg });
        }
    }

    /// <summary>The first column of the first row, as text; @p0, @p1... take the values.</summary>
    public string? Valor(string sql, params object?[] valores) => Api.Valor(sql, valores);

    /// <summary>The stand-in's memory (GET /_store).</summary>
    public async Task<JsonObject> Terminal()
        => (await _terminalHttp.GetFromJsonAsync<JsonObject>($"http://127.0.0.1:{Porta}/_store"))!;

    public async ValueTask DisposeAsync()
    {
        _terminalHttp.Dispose();
        Api.Dispose();
        if (_terminal != null)
            await _terminal.DisposeAsync();
        _terminalDesligado?.Stop();
    }
}
