using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;

namespace Hardwareless.Tests;

/// <summary>api/Usuarios: people of the T-Connect tables pushed to, found on and removed from the terminal.</summary>
public class UsuariosTests
{
    /// <summary>Person 1001 (card 11001, photo) with access to area 901, which portal 1 of the stand-in opens.</summary>
    static async Task<(Ambiente amb, int terminal)> ComPessoaAsync()
    {
        var amb = await Ambiente.IniciarAsync();
        amb.Area();
        amb.Pessoa("1001", foto: Ambiente.Jpeg);
        return (amb, amb.Terminal(amb.IpTerminal));
    }

    [Fact]
    public async Task Enviar_pessoa_cria_usuario_cartao_foto_e_regra_no_terminal()
    {
        await using var amb = await Ambiente.IniciarAsync();
        amb.Area(dias: "0111110", inicio: "0800", fim: "1800");
        amb.Pessoa("1001", foto: Ambiente.Jpeg);
        var terminal = amb.Terminal(amb.IpTerminal);

        var resposta = await amb.Http.PostAsync("api/Usuarios/pessoa/1001", null);

        var corpo = await resposta.Content.ReadFromJsonAsync<JsonObject>();
        var equipamento = corpo!["equipamentos"]![0]!;
        Assert.Equal(terminal, (int)equipamento["hardwarelessId"]!);
        Assert.Contains("Foto ok", (string?)equipamento["mensagem"]);
        var usuario = Assert.Single(await amb.ObjetosDoTerminal("users"))!;
        Assert.Equal("1001", (string?)usuario["registration"]);
        Assert.Equal((long)usuario["id"]!, (long)equipamento["usuarioId"]!);
        Assert.Equal(11001L, (long)Assert.Single(await amb.ObjetosDoTerminal("cards"))!["value"]!);
        Assert.True((long)usuario["image_timestamp"]! > 0);
        var faixa = Assert.Single(await amb.ObjetosDoTerminal("time_spans"))!;
        Assert.Equal((28800, 64800, 0, 1), ((int)faixa["start"]!, (int)faixa["end"]!, (int)faixa["sun"]!, (int)faixa["mon"]!));
        Assert.Equal(1, (int)Assert.Single(await amb.ObjetosDoTerminal("portal_access_rules"))!["portal_id"]!);
    }

    [Fact]
    public async Task Buscar_por_pin_diz_em_que_terminal_a_pessoa_esta()
    {
        var (amb, terminal) = await ComPessoaAsync();
        await using var _ = amb;
        await amb.Http.PostAsync("api/Usuarios/pessoa/1001", null);

        var achado = await amb.Http.GetFromJsonAsync<JsonObject>("api/Usuarios/BuscarPorPin/1001");
        var ausente = await amb.Http.GetFromJsonAsync<JsonObject>("api/Usuarios/BuscarPorPin/2002");

        Assert.True((bool)achado!["cadastrado"]!);
        var device = achado["devicesCadastrados"]![0]!;
        Assert.Equal(terminal, (int)device["hardwarelessId"]!);
        Assert.True((bool)device["temFoto"]!);
        Assert.False((bool)ausente!["cadastrado"]!);
        Assert.Equal(1, (int)ausente["totalNaoCadastrados"]!);
    }

    /// <summary>An unreachable terminal listed first (by description) shows each reply is read for its own terminal.</summary>
    [Fact]
    public async Task Deletar_pessoa_tira_o_usuario_do_terminal()
    {
        var (amb, _) = await ComPessoaAsync();
        await using var __ = amb;
        amb.Terminal("127.0.0.1:1", "Anexo");
        await amb.Http.PostAsync("api/Usuarios/pessoa/1001", null);

        var corpo = await (await amb.Http.DeleteAsync("api/Usuarios/1001")).Content.ReadFromJsonAsync<JsonObject>();

        var portaria = corpo!["equipamentos"]!.AsArray().Single(e => (string?)e!["hardwarelessIp"] == amb.IpTerminal)!;
        Assert.True((bool)portaria["deletado"]!);
        Assert.Empty(await amb.ObjetosDoTerminal("users"));
        Assert.Empty(await amb.ObjetosDoTerminal("cards"));
    }

    [Fact]
    public async Task Deletar_todos_esvazia_o_terminal()
    {
        var (amb, terminal) = await ComPessoaAsync();
        await using var _ = amb;
        await amb.Http.PostAsync("api/Usuarios/pessoa/1001", null);

        var resposta = await amb.Http.DeleteAsync($"api/Usuarios?equipamentoId={terminal}");

        Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
        foreach (var objeto in new[] { "users", "user_images", "access_rules", "time_zones", "time_spans", "portal_access_rules" })
            Assert.Empty(await amb.ObjetosDoTerminal(objeto));
    }

    /// <summary>
    /// The load empties the terminal (1001, pushed before, is there once) and sends each person with
    /// a card, the card as the query selects it (id_Cartao): 1003, whose card is gone, is left out.
    /// </summary>
    [Fact]
    public async Task Carregar_todos_esvazia_o_terminal_e_conta_o_que_enviou()
    {
        var (amb, terminal) = await ComPessoaAsync();
        await using var _ = amb;
        amb.Pessoa("1002", "Bia");
        amb.Pessoa("1003", "Caio");
        amb.Sql("DELETE FROM TB_CARTAO WHERE PIN = '1003'");
        await amb.Http.PostAsync("api/Usuarios/pessoa/1001", null);

        var resposta = await amb.Http.PostAsync($"api/Usuarios/equipamento/{terminal}", null);

        var corpo = await resposta.Content.ReadFromJsonAsync<JsonObject>();
        Assert.Equal(HttpStatusCode.OK, resposta.StatusCode);
        Assert.Equal(2, (int)corpo!["totalCriados"]!);
        Assert.Equal(["1001", "1002"], (await amb.ObjetosDoTerminal("users")).Select(u => (string)u!["registration"]!).Order());
        Assert.Equal(new[] { "1001", "1002" }.Select(pin => Convert.ToInt64(amb.Valor("SELECT id_Cartao FROM TB_CARTAO WHERE PIN = @p0", pin))),
            (await amb.ObjetosDoTerminal("cards")).Select(c => (long)c!["value"]!).Order());

        // A terminal that can't be emptied gets nothing.
        var desligado = amb.Terminal("127.0.0.1:1", "Anexo");
        Assert.Equal(HttpStatusCode.InternalServerError, (await amb.Http.PostAsync($"api/Usuarios/equipamento/{desligado}", null)).StatusCode);
    }
}
