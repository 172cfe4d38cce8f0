using System.Net;
using System.Net.Http.Headers;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using PeldeTor.Domain.DomainMessages.Acesso;

namespace PeldeTor.API.Tests;

/// <summary>
/// Events the terminals push to /Eventos, posted as a terminal posts them, and the access decision
/// of TratarEventosBaseHandler: the reply to the terminal and the access log (TB_LOGACESSO).
/// </summary>
public class EventosTests
{
    /// <summary>
    /// A Dahua event: multipart with the JSON in the text/plain part. The terminal is known by
    /// its address, here given as a proxy does (X-Real-Host).
    /// </summary>
    static async Task<JsonNode> Dahua(AmbienteFacial amb, string data, string code = "AccessControl", string terminal = "127.0.0.1")
    {
        var parte = new StringContent($$"""{"Channel":"0","Events":[{"Code":"{{code}}","Action":"Pulse","Index":0,"Data":{{data}}}]}""");
        parte.Headers.ContentType = new MediaTypeHeaderValue("text/plain");
        using var pedido = new HttpRequestMessage(HttpMethod.Post, $"/Eventos/TratarEventosDahua?ip={terminal}") { Content = new MultipartContent("mixed") { parte } };
        pedido.Headers.Add("X-Real-Host", terminal);
        using var resposta = await amb.Api.Http.SendAsync(pedido);
        Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
        return JsonNode.Parse(await resposta.Content.ReadAsStringAsync())!;
    }

    static string Acesso(string pin, int metodo = 15) => $$"""{"UserID":"{{pin}}","CardNo":"0000000F","Method":{{metodo}},"Status":1,"Type":"Entry"}""";

    /// <summary>PIN:message of each access log row, in order.</summary>
    static object? Log(AmbienteFacial amb)
        => amb.Valor("SELECT group_concat(PIN || ':' || id_Mensagem) FROM (SELECT * FROM TB_LOGACESSO ORDER BY id_LogAcesso)");

    static void Negado(JsonNode resposta, string mensagem)
    {
        Assert.Equal("false", (string)resposta["auth"]!);
        Assert.Equal(mensagem, (string)resposta["message"]!);
    }

    [Fact]
    public async Task Dahua_acesso_liberado_grava_a_passagem_e_outra_antes_do_tempo_e_negada()
    {
        await using var amb = await AmbienteFacial.IniciarAsync();
        amb.Cadastros();
        var id = amb.Equipamento(3);
        amb.Pessoa("5");

        var resposta = await Dahua(amb, Acesso("5"));

        Assert.Equal("""{"code":"200","message":"Acesso realizado.","auth":"true"}""", resposta.ToJsonString());
        Assert.Equal("5:2", Log(amb));
        Assert.Equal(id.ToString(), amb.Valor("SELECT id_Facial FROM TB_LOGACESSO"));
        Assert.Equal("1", amb.Valor("SELECT id_AreaAtual FROM TB_PESSOA WHERE PIN = '5'"));

        // The exit button opens without a person and logs nothing.
        resposta = await Dahua(amb, Acesso("", metodo: 5));
        Assert.Equal(("true", ValidacaoAcesso.LiberacaoPorBotoeira), ((string)resposta["auth"]!, (string)resposta["message"]!));

        amb.ConfigurarApi("segundosAcessarNovamente", 60);
        Negado(await Dahua(amb, Acesso("5")), ValidacaoAcesso.ReentradaNegadaTempo);
        Assert.Equal("5:2,5:9", Log(amb));
    }

    [Fact]
    public async Task Dahua_sem_passagem_automatica_autoriza_e_grava_a_passagem_quando_a_porta_abre()
    {
        await using var amb = await AmbienteFacial.IniciarAsync();
        amb.Cadastros();
        amb.Equipamento(3, passagemAutomatica: 0);
        amb.Pessoa("5");

        var resposta = await Dahua(amb, Acesso("5"));
        Assert.Equal(("true", ValidacaoAcesso.AcessoAutorizado), ((string)resposta["auth"]!, (string)resposta["message"]!));
        Assert.Equal("5:1", Log(amb));
        Assert.Null(amb.Valor("SELECT id_AreaAtual FROM TB_PESSOA WHERE PIN = '5'"));

        resposta = await Dahua(amb, """{"Status":"Open"}""", code: "DoorStatus");
        Assert.Equal(("true", ValidacaoAcesso.AcessoRealizado), ((string)resposta["auth"]!, (string)resposta["message"]!));
        Assert.Equal("5:1,5:2", Log(amb));
        Assert.Equal("1", amb.Valor("SELECT id_AreaAtual FROM TB_PESSOA WHERE PIN = '5'"));
    }

    [Fact]
    public async Task Hikvision_com_validacao_online_confirma_o_acesso_ao_terminal()
    {
        await using var amb = await AmbienteFacial.IniciarAsync();
        amb.Cadastros();
        amb.Equipamento(2, validacaoOnline: 1);
        amb.Pessoa("5");
        var evento = """{"ipAddress":"127.0.0.1","eventType":"AccessControllerEvent","AccessControllerEvent":{"employeeNoString":"5","serialNo":42,"remoteCheck":true,"majorEventType":5,"subEventType":75}}""";

        using var resposta = await amb.Api.Http.PostAsync("/Eventos/TratarEventosHikvision?ip=127.0.0.1",
            new MultipartFormDataContent { { new StringContent(evento), "AccessControllerEvent" } });

        Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
        var confirmacao = (await amb.Terminal())["remoteChecks"]!.AsArray().Single()!;
        Assert.Equal((42, "success"), ((int)confirmacao["serialNo"]!, (string)confirmacao["checkResult"]!));
        Assert.Equal("5:2", Log(amb));
    }

    [Fact]
    public async Task Estado_quantidade_e_eventos_externos_chegam_ao_monitor()
    {
        await using var amb = await AmbienteFacial.IniciarAsync();
        amb.Cadastros();
        amb.Equipamento(3);
        using var monitor = new ClientWebSocket();
        await monitor.ConnectAsync(new Uri(new Uri(amb.Api.Http.BaseAddress!.ToString().Replace("http:", "ws:")), "/Eventos/Listener"), default);

        Assert.Equal(HttpStatusCode.OK, (await amb.Api.Http.GetAsync("/Eventos/KeepAliveDahua")).StatusCode);
        var (status, _) = await amb.Api.PostAsync("/Eventos/EquipamentoOnOff", new { IP = "127.0.0.1", ON = true });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("""{"equipamento":"Portaria","area":"Recepção","status":"ON"}""", await Receber(monitor));

        (status, _) = await amb.Api.PostAsync("/Eventos/AtualizarQuantidadePessoas", new { IP = "127.0.0.1", Quantidade = 7 });
        Assert.Equal(HttpStatusCode.OK, status);
        var (_, corpo) = await amb.Api.GetAsync("/EquipamentoFacial/GetAll");
        Assert.True((bool)corpo!["dados"]![0]!["online"]!);
        Assert.Equal(7, (long)corpo["dados"]![0]!["totalPessoas"]!);

        // As the Manager Hardwareless posts it: null fields left out.
        (status, _) = await amb.Api.PostAsync("/Eventos/EventoExterno", new { pin = "5", nome = "Ana", acessoRealizado = true, mensagem = "Acesso realizado." });
        Assert.Equal(HttpStatusCode.OK, status);
        var evento = JsonNode.Parse(await Receber(monitor))!;
        Assert.Equal(("5", true), ((string)evento["PIN"]!, (bool)evento["AcessoRealizado"]!));

        monitor.Abort();
    }

    static async Task<string> Receber(ClientWebSocket monitor)
    {
        var buffer = new byte[4096];
        var recebido = await monitor.ReceiveAsync(buffer, new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token);
        return Encoding.UTF8.GetString(buffer, 0, recebido.Count);
    }

    [Fact]
    public async Task Recusas_pela_pessoa_respondem_negado_e_ficam_no_log_de_acesso()
    {
        await using var amb = await AmbienteFacial.IniciarAsync();
        amb.Cadastros(antiDuplaEntrada: 1);
        amb.Equipamento(3, acessos: [1, 2]);
        amb.Pessoa("2", ativo: 0);
        amb.Pessoa("3", comCartao: false);
        amb.Pessoa("4", cartaoAtivo: 0);
        amb.Pessoa("6", validade: "20200101");
        amb.Pessoa("7", naArea: false);
        amb.Pessoa("8", acesso: 2);
        amb.Pessoa("9", areaAtual: 1);

        Negado(await Dahua(amb, Acesso("99")), ValidacaoAcesso.PessoaNaoIdentificada);
        Negado(await Dahua(amb, Acesso("2")), ValidacaoAcesso.PessoaDesabilitada);
        Negado(await Dahua(amb, Acesso("3")), ValidacaoAcesso.SemCartao);
        Negado(await Dahua(amb, Acesso("4")), ValidacaoAcesso.CartaoDesabilitado);
        Negado(await Dahua(amb, Acesso("6")), ValidacaoAcesso.CartaoExpirado);
        Negado(await Dahua(amb, Acesso("7")), ValidacaoAcesso.EntradaNegada);
        Negado(await Dahua(amb, Acesso("8")), ValidacaoAcesso.HorarioInvalido);
        Negado(await Dahua(amb, Acesso("9")), ValidacaoAcesso.ReentradaNegada);

        // The person's own anti-double-entry flag refuses re-entry on an area without it.
        amb.Api.Sql("UPDATE TB_AREA SET ind_AntiDuplaEntrada = 0");
        amb.Api.Sql("UPDATE TB_PESSOA SET ind_DuplaEntrada = 1 WHERE PIN = '9'");
        Negado(await Dahua(amb, Acesso("9")), ValidacaoAcesso.ReentradaNegada);

        // Unknown person and no card: the log needs a person and a card, so only the reply goes.
        Assert.Equal("2:7,4:6,6:5,7:14,8:20,9:9,9:9", Log(amb));
    }

    [Fact]
    public async Task Recusas_pelo_terminal_respondem_negado()
    {
        await using var amb = await AmbienteFacial.IniciarAsync();
        amb.Cadastros();
        amb.Pessoa("5");
        amb.Equipamento(3, url: "127.0.0.2", descricao: "Desabilitado", ativo: 0);
        amb.Equipamento(3, url: "127.0.0.3", descricao: "Sem área", comArea: false);
        amb.Equipamento(3, url: "127.0.0.4", descricao: "Sem horários", acessos: []);

        Negado(await Dahua(amb, Acesso("5"), terminal: "127.0.0.9"), ValidacaoAcesso.EquipamentoFacialNaoEncontrado);
        Negado(await Dahua(amb, Acesso("5"), terminal: "127.0.0.2"), ValidacaoAcesso.EquipamentoFacialDesabilitado);
        Negado(await Dahua(amb, Acesso("5"), terminal: "127.0.0.3"), ValidacaoAcesso.EquipamentoFacialAreasNaoEncontradas);
        Negado(await Dahua(amb, Acesso("5"), terminal: "127.0.0.4"), ValidacaoAcesso.EquipamentoFacialAcessosNaoEncontrados);
        Assert.Equal("5:3", Log(amb));

        // The licence allows 10 Dahua terminals (LicencaDeTeste); with 11 none is served.
        for (var i = 5; i <= 12; i++)
            amb.Equipamento(3, url: $"127.0.0.{i + 10}", descricao: $"Extra {i}");
        Negado(await Dahua(amb, Acesso("5"), terminal: "127.0.0.4"), ValidacaoAcesso.QuantidadeFaciaisExcedida);
    }
}
