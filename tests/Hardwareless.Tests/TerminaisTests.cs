using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;

namespace Hardwareless.Tests;

/// <summary>api/Hardwareless: the terminal records and the online mode set on the terminal.</summary>
public class TerminaisTests
{
    static object Corpo(string ip, int id = 0, bool habilitado = true) => new
    {
        id,
        descricao = "Portaria",
        ip,
        usuario = "admin",
        senha = "admin",
        habilitado,
        idModelo = 1,
        secBox = true,
        tempoRele = 3000,
        ipServer = "127.0.0.1",
        portaServer = 16500,
        empNumero = "1",
        portais = new[] { new { portalId = 1, habilitado = true, ambNumero = 901, passagemAuto = false } }
    };

    [Fact]
    public async Task Criar_grava_o_terminal_e_liga_o_modo_online_nele()
    {
        await using var amb = await Ambiente.IniciarAsync();

        var resposta = await amb.Http.PostAsJsonAsync("api/Hardwareless", Corpo(amb.IpTerminal));

        Assert.Equal(HttpStatusCode.Created, resposta.StatusCode);
        var config = await amb.ConfiguracaoDoTerminal();
        Assert.Equal("1", (string?)config["controlid.general.online"]);
        var servidor = Assert.Single(await amb.ObjetosDoTerminal("devices"));
        Assert.Equal("127.0.0.1:16500", (string?)servidor!["ip"]);
        Assert.Equal(((long)servidor["id"]!).ToString(), (string?)config["controlid.online_client.server_id"]);
        Assert.Equal("api/notifications", (string?)config["controlid.monitor.path"]);
        Assert.Equal(901L, amb.Valor("SELECT AmbNumero FROM HardwarelessLinkPortalAmbiente"));
    }

    [Fact]
    public async Task Listar_traz_os_terminais_com_o_estado_lido_no_terminal()
    {
        await using var amb = await Ambiente.IniciarAsync();
        amb.Terminal(amb.IpTerminal);
        amb.Terminal("127.0.0.1:1", "Garagem");

        var lista = await amb.Http.GetFromJsonAsync<JsonArray>("api/Hardwareless");

        Assert.Equal(2, lista!.Count);
        var online = lista.Single(t => (string?)t!["ip"] == amb.IpTerminal)!;
        Assert.True((bool)online["online"]!);
        Assert.Equal("0 usuário(s) cadastrado(s)", (string?)online["mensagemStatus"]);
        Assert.False((bool)lista.Single(t => (string?)t!["descricao"] == "Garagem")!["online"]!);
    }

    [Fact]
    public async Task Buscar_por_id_traz_os_portais_ou_404()
    {
        await using var amb = await Ambiente.IniciarAsync();
        var id = amb.Terminal(amb.IpTerminal);

        var terminal = await amb.Http.GetFromJsonAsync<JsonObject>($"api/Hardwareless?id={id}");
        var inexistente = await amb.Http.GetAsync("api/Hardwareless?id=999");

        Assert.Equal(901, (int)terminal!["portais"]![0]!["ambNumero"]!);
        Assert.Equal(HttpStatusCode.NotFound, inexistente.StatusCode);
    }

    [Fact]
    public async Task Atualizar_grava_e_ao_desabilitar_desliga_o_modo_online()
    {
        await using var amb = await Ambiente.IniciarAsync();
        var id = amb.Terminal(amb.IpTerminal);

        var resposta = await amb.Http.PutAsJsonAsync($"api/Hardwareless/{id}", Corpo(amb.IpTerminal, id, habilitado: false));

        Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
        Assert.Equal(0L, amb.Valor("SELECT Habilitado FROM Hardwareless WHERE Id = @p0", id));
        Assert.Equal(3000L, amb.Valor("SELECT TempoRele FROM Hardwareless WHERE Id = @p0", id));
        Assert.Equal("0", (string?)(await amb.ConfiguracaoDoTerminal())["controlid.general.online"]);
    }

    [Fact]
    public async Task Deletar_apaga_o_registro_e_desliga_o_modo_online()
    {
        await using var amb = await Ambiente.IniciarAsync();
        var id = amb.Terminal(amb.IpTerminal);

        var resposta = await amb.Http.DeleteAsync($"api/Hardwareless/{id}");

        Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
        Assert.Equal(0L, amb.Valor("SELECT COUNT(*) FROM Hardwareless"));
        Assert.Equal("0", (string?)(await amb.ConfiguracaoDoTerminal())["controlid.general.online"]);
    }

    [Fact]
    public async Task Acesso_por_pin_traz_os_terminais_das_areas_da_pessoa()
    {
        await using var amb = await Ambiente.IniciarAsync();
        amb.Area();
        amb.Pessoa("1001");
        var id = amb.Terminal(amb.IpTerminal);
        amb.Terminal("127.0.0.1:1", "Outra area", area: 902);

        var terminais = await amb.Http.GetFromJsonAsync<JsonArray>("api/Hardwareless/acesso-por-pin/1001");
        var semAcesso = await amb.Http.GetFromJsonAsync<JsonArray>("api/Hardwareless/acesso-por-pin/2002");

        Assert.Equal(id, (int)Assert.Single(terminais!)!["id"]!);
        Assert.Empty(semAcesso!);
    }

    [Fact]
    public async Task Sem_licenca_o_limite_e_de_2_terminais()
    {
        await using var amb = await Ambiente.IniciarAsync();
        amb.Terminal("127.0.0.1:1", "A");
        amb.Terminal("127.0.0.1:2", "B");

        var terceiro = await amb.Http.PostAsJsonAsync("api/Hardwareless", Corpo(amb.IpTerminal));
        amb.Terminal("127.0.0.1:3", "C");
        var lista = await amb.Http.GetFromJsonAsync<JsonArray>("api/Hardwareless");

        Assert.Equal(HttpStatusCode.InternalServerError, terceiro.StatusCode);
        Assert.Contains("limite de 2 equipamentos", await terceiro.Content.ReadAsStringAsync());
        Assert.Equal(2, lista!.Count);
    }
}
