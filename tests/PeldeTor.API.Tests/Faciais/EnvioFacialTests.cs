using System.Net;
using System.Text.Json.Nodes;

namespace PeldeTor.API.Tests;

/// <summary>
/// Face enrolment: /Pessoas/EnvioFacial and the sends that the people and card jobs make to the
/// terminals, and the pending sends kept while a terminal is off.
/// </summary>
public class EnvioFacialTests
{
    /// <summary>Person 100 as the front sends it, with free card 50 (internal 777) or 51 (778).</summary>
    static object Pessoa(string nome, int cartao, string interno) => new
    {
        PIN = "100", Categoria = 1, Empresa = 1, Departamento = 1, Nome = nome, Ativo = 1, Visitante = 0,
        Areas = new[] { 1 }, Acessos = new[] { 1 },
        Fotos = new[] { new { dsc_HashFoto = Convert.ToBase64String(AmbienteFacial.Jpeg), dsc_Sequencia = 1 } },
        Cartoes = new[] { new { ID = cartao, TipoCartao = 1, PIN = "100", Interno = interno, Externo = interno, Validade = "20991231", Ativo = 1 } }
    };

    static void CartoesLivres(AmbienteFacial amb)
        => amb.Api.Sql("INSERT INTO TB_CARTAO (id_Cartao, id_TipoCartao, dsc_Numero, dsc_Interno, dt_Validade, ind_Ativo) VALUES (50, 1, '777', '777', '20991231', 0), (51, 1, '778', '778', '20991231', 0)");

    [Theory]
    [InlineData(3, "0000000F")]
    [InlineData(2, "15")]
    public async Task EnvioFacial_grava_pessoa_cartao_e_face_no_terminal_e_os_remove(int tipo, string cartao)
    {
        await using var amb = await AmbienteFacial.IniciarAsync();
        amb.Cadastros();
        var id = amb.Equipamento(tipo);
        amb.Pessoa("5", "Ana", AmbienteFacial.Jpeg);

        var (status, _) = await amb.Api.PostAsync("/Pessoas/EnvioFacial", new { PINs = new[] { "5" }, equipamentos = new[] { id }, operacao = 0 });

        Assert.Equal(HttpStatusCode.NoContent, status);
        var terminal = await amb.Terminal();
        Assert.Equal("Ana", (string)terminal["users"]!.AsArray().Single()!["name"]!);
        Assert.Equal(cartao, (string)terminal["cards"]!.AsArray().Single()!["cardNo"]!);
        Assert.Equal("5", (string)terminal["faces"]!.AsArray().Single()!["userId"]!);

        (status, _) = await amb.Api.PostAsync("/Pessoas/EnvioFacial", new { PINs = new[] { "5" }, equipamentos = new[] { id }, operacao = 2 });

        Assert.Equal(HttpStatusCode.NoContent, status);
        Assert.Empty((await amb.Terminal())["users"]!.AsArray());
    }

    [Fact]
    public async Task Hikvision_regrava_a_pessoa_que_o_terminal_ja_tem()
    {
        await using var amb = await AmbienteFacial.IniciarAsync();
        amb.Cadastros();
        var id = amb.Equipamento(2);
        amb.Pessoa("5", "Ana", AmbienteFacial.Jpeg);
        amb.PessoaNoTerminal("5", "Antiga", hikvision: true);

        var (status, _) = await amb.Api.PostAsync("/Pessoas/EnvioFacial", new { PINs = new[] { "5" }, equipamentos = new[] { id }, operacao = 1 });

        Assert.Equal(HttpStatusCode.NoContent, status);
        var terminal = await amb.Terminal();
        Assert.Equal("Ana", (string)terminal["users"]!.AsArray().Single()!["name"]!);
        Assert.Equal("15", (string)terminal["cards"]!.AsArray().Single()!["cardNo"]!);
        Assert.Single(terminal["faces"]!.AsArray());
    }

    [Fact]
    public async Task Cadastro_alteracao_e_exclusao_de_pessoa_chegam_ao_terminal()
    {
        await using var amb = await AmbienteFacial.IniciarAsync();
        amb.Cadastros();
        amb.Equipamento(3);
        CartoesLivres(amb);

        var (status, _) = await amb.Api.PostAsync("/Pessoas/Create", Pessoa("Ana", 50, "777"));
        Assert.Equal(HttpStatusCode.Created, status);
        var terminal = await amb.Terminal();
        Assert.Equal("00000309", (string)terminal["cards"]!.AsArray().Single()!["cardNo"]!);
        Assert.Single(terminal["faces"]!.AsArray());

        (status, _) = await amb.Api.PutAsync("/Pessoas/Update/100", Pessoa("Ana Maria", 51, "778"));
        Assert.Equal(HttpStatusCode.OK, status);
        terminal = await amb.Terminal();
        Assert.Equal("Ana Maria", (string)terminal["users"]!.AsArray().Single()!["name"]!);
        Assert.Equal("0000030A", (string)terminal["cards"]!.AsArray().Single()!["cardNo"]!);

        (status, _) = await amb.Api.DeleteAsync("/Pessoas/Delete/100");
        Assert.Equal(HttpStatusCode.NoContent, status);
        Assert.Empty((await amb.Terminal())["users"]!.AsArray());
    }

    [Fact]
    public async Task Baixa_do_cartao_provisorio_devolve_ao_terminal_o_cartao_permanente()
    {
        await using var amb = await AmbienteFacial.IniciarAsync();
        amb.Cadastros();
        var id = amb.Equipamento(3);
        amb.Pessoa("5", "Ana", AmbienteFacial.Jpeg, cartaoAtivo: 0);
        amb.Api.Sql("INSERT INTO TB_CARTAO (id_Cartao, id_TipoCartao, PIN, dsc_Numero, dsc_Interno, dt_Validade, ind_Ativo) VALUES (60, 2, '5', '900', '900', '20991231', 1)");
        await amb.Api.PostAsync("/Pessoas/EnvioFacial", new { PINs = new[] { "5" }, equipamentos = new[] { id }, operacao = 0 });
        Assert.Equal("00000384", (string)(await amb.Terminal())["cards"]!.AsArray().Single()!["cardNo"]!);

        var (status, _) = await amb.Api.PostAsync("/Cartoes/BaixarCartao", new { ID = 60, HabilitarPermanente = true });

        Assert.Equal(HttpStatusCode.OK, status);
        var terminal = await amb.Terminal();
        Assert.Equal("5", (string)terminal["users"]!.AsArray().Single()!["id"]!);
        Assert.Equal("0000000F", (string)terminal["cards"]!.AsArray().Single()!["cardNo"]!);
    }

    [Fact]
    public async Task Com_o_terminal_desligado_os_envios_ficam_pendentes()
    {
        await using var amb = await AmbienteFacial.IniciarAsync(terminalLigado: false);
        amb.Cadastros();
        var id = amb.Equipamento(3);
        CartoesLivres(amb);

        var (status, corpo) = await amb.Api.PostAsync("/Pessoas/Create", Pessoa("Ana", 50, "777"));
        Assert.Equal(HttpStatusCode.Created, status);
        Assert.Contains("Não foi possivel estabelecer a comunicação com o leitor.", (string)corpo!["mensagens"]![0]!["mensagem"]!);

        (status, _) = await amb.Api.DeleteAsync("/Pessoas/Delete/100");
        Assert.Equal(HttpStatusCode.NoContent, status);

        Assert.Equal($"{id}:100:Ana:777:Insert,{id}:100:Ana:777:Delete", amb.Valor(
            "SELECT group_concat(id_Facial || ':' || PIN || ':' || dsc_PessoaNome || ':' || dsc_CartaoNumInterno || ':' || dsc_operacao) FROM (SELECT * FROM TB_PENDENCIASFACIAL ORDER BY id_Pendencia)"));
    }
}
