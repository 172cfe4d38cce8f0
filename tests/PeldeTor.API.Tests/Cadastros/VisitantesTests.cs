using System.Net;

namespace PeldeTor.API.Tests;

/// <summary>
/// Links between visitors and the employees they visit (TB_VISITANTEVISITADO), from both sides:
/// /Visitantes/AssociarVisitados, DesassociarVisitados, GetVisitados/{PIN} and
/// /Funcionarios/AssociarVisitantes, DesassociarVisitantes, GetVisitantes/{PIN}.
/// </summary>
public class VisitantesTests
{
    /// <summary>Employees 200 and 201 (category 1), visitors 300 and 301 (category 2).</summary>
    static ApiTConnect Iniciar()
    {
        var api = ApiTConnect.IniciarAtrasDaLicenca();
        PessoasTests.Cadastros(api);
        foreach (var (pin, visitante) in new[] { ("200", 0), ("201", 0), ("300", 1), ("301", 1) })
            api.Sql("INSERT INTO TB_PESSOA (PIN, id_Categoria, dsc_Nome, ind_Ativo, ind_Visitante, ind_DadosSensiveis, ind_Termo, ind_DuplaEntrada) VALUES (@p0, @p1, @p2, 1, @p3, 0, 0, 0)",
                pin, visitante + 1, "Pessoa " + pin, visitante);
        return api;
    }

    static List<string> Vinculos(ApiTConnect api)
        => PessoasTests.Linhas(api, "SELECT dsc_PINVisitante || '>' || dsc_PINVisitado FROM TB_VISITANTEVISITADO ORDER BY 1");

    static IEnumerable<string> Mensagens(System.Text.Json.Nodes.JsonNode? corpo)
        => corpo!["mensagens"]!.AsArray().Select(m => (string)m!["mensagem"]!);

    [Fact]
    public async Task Visitante_e_funcionario_associados_lidos_e_desassociados()
    {
        using var api = Iniciar();
        await api.LoginAsync();

        var (status, _) = await api.PostAsync("/Visitantes/AssociarVisitados", new { PINVisitante = "300", PINsVisitados = new[] { "200", "201" } });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(["300>200", "300>201"], Vinculos(api));

        (status, var corpo) = await api.GetAsync("/Visitantes/GetVisitados/300");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(["200", "201"], corpo!["dados"]!.AsArray().Select(p => (string)p!["pin"]!).Order());

        (status, _) = await api.PostAsync("/Visitantes/DesassociarVisitados", new { PINVisitante = "300", PINsVisitados = new[] { "201" } });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(["300>200"], Vinculos(api));

        (status, _) = await api.PostAsync("/Funcionarios/AssociarVisitantes", new { PINVisitado = "201", PINsVisitantes = new[] { "300", "301" } });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(["300>200", "300>201", "301>201"], Vinculos(api));

        (status, corpo) = await api.GetAsync("/Funcionarios/GetVisitantes/201");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(["300", "301"], corpo!["dados"]!.AsArray().Select(p => (string)p!["pin"]!).Order());

        (status, _) = await api.PostAsync("/Funcionarios/DesassociarVisitantes", new { PINVisitado = "201", PINsVisitantes = new[] { "300" } });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(["300>200", "301>201"], Vinculos(api));

        // Deleting a person removes the links on either side.
        Assert.Equal(HttpStatusCode.NoContent, (await api.DeleteAsync("/Pessoas/Delete/301")).Status);
        Assert.Equal(["300>200"], Vinculos(api));
    }

    [Fact]
    public async Task Vinculo_repetido_pessoa_do_lado_errado_e_PIN_desconhecido_sao_recusados()
    {
        using var api = Iniciar();
        api.Sql("INSERT INTO TB_VISITANTEVISITADO (dsc_PINVisitante, dsc_PINVisitado) VALUES ('300', '200')");
        await api.LoginAsync();

        var (status, corpo) = await api.PostAsync("/Visitantes/AssociarVisitados", new { PINVisitante = "300", PINsVisitados = new[] { "200" } });
        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.Equal(["O visitante com o PIN 300 já está associado ao visitado com o PIN 200."], Mensagens(corpo));

        (status, corpo) = await api.PostAsync("/Funcionarios/AssociarVisitantes", new { PINVisitado = "200", PINsVisitantes = new[] { "300" } });
        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.Equal(["O visitado com o PIN 200 já está associado ao visitante com o PIN 300."], Mensagens(corpo));

        // An employee as visitor, a visitor as the one visited.
        (_, corpo) = await api.PostAsync("/Visitantes/AssociarVisitados", new { PINVisitante = "200", PINsVisitados = new[] { "301" } });
        Assert.Equal(["A pessoa com o PIN 200 não foi encontrada ou não pode ser utilizada como visitante.",
            "A pessoa com o PIN 301 não foi encontrada ou não pode ser utilizada como visitado."], Mensagens(corpo));
        (_, corpo) = await api.PostAsync("/Funcionarios/AssociarVisitantes", new { PINVisitado = "301", PINsVisitantes = new[] { "201" } });
        Assert.Equal(["A pessoa com o PIN 301 não foi encontrada ou não pode ser utilizada como visitado.",
            "A pessoa com o PIN 201 não foi encontrada ou não pode ser utilizada como visitante."], Mensagens(corpo));

        (status, corpo) = await api.PostAsync("/Funcionarios/DesassociarVisitantes", new { PINVisitado = "200", PINsVisitantes = new[] { "999" } });
        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.Equal(["A pessoa com o PIN 999 não foi encontrada."], Mensagens(corpo));
        (status, _) = await api.PostAsync("/Visitantes/DesassociarVisitados", new { PINVisitante = "999", PINsVisitados = new[] { "200" } });
        Assert.Equal(HttpStatusCode.BadRequest, status);

        Assert.Equal(["300>200"], Vinculos(api));
    }

    [Fact]
    public async Task Operador_sem_funcoes_nao_le_nem_associa_visitantes()
    {
        using var api = Iniciar();
        await PessoasTests.EntrarSemFuncoesAsync(api);

        var (status, corpo) = await api.GetAsync("/Visitantes/GetVisitados/300");
        Assert.Equal(HttpStatusCode.Unauthorized, status);
        Assert.Equal(["O operador semfuncao não tem permissão para ler os visitantes do sistema."], Mensagens(corpo));
        Assert.Equal(HttpStatusCode.Unauthorized, (await api.GetAsync("/Funcionarios/GetVisitantes/200")).Status);
        Assert.Equal(HttpStatusCode.Unauthorized, (await api.PostAsync("/Visitantes/AssociarVisitados", new { PINVisitante = "300", PINsVisitados = new[] { "200" } })).Status);
        Assert.Equal(HttpStatusCode.Unauthorized, (await api.PostAsync("/Funcionarios/AssociarVisitantes", new { PINVisitado = "200", PINsVisitantes = new[] { "300" } })).Status);
        Assert.Empty(Vinculos(api));
    }
}
