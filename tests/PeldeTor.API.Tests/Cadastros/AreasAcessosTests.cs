using System.Net;

namespace PeldeTor.API.Tests;

/// <summary>Areas, access schedules and holidays, behind the licence check (no terminal rows, so nothing is sent).</summary>
public class AreasAcessosTests
{
    [Fact]
    public async Task Area_cria_altera_le_e_apaga()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();

        var (status, corpo) = await api.PostAsync("/Area/Create", new { Descricao = "Portaria", Ativo = 1, AntiDuplaEntrada = 0, ind_Externo = 1 });
        Assert.Equal(HttpStatusCode.Created, status);
        var id = (int)corpo!["dados"]!["id"]!;
        Assert.Equal("Portaria|1|1", api.Valor("SELECT dsc_Area || '|' || ind_Ativo || '|' || ind_Externo FROM TB_AREA WHERE id_Area = @p0", id));

        (status, _) = await api.PutAsync($"/Area/Update/{id}", new { Descricao = "Garagem", Ativo = 0, AntiDuplaEntrada = 1, ind_Externo = 0 });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("Garagem|0|1|0", api.Valor("SELECT dsc_Area || '|' || ind_Ativo || '|' || ind_AntiDuplaEntrada || '|' || ind_Externo FROM TB_AREA WHERE id_Area = @p0", id));

        (_, corpo) = await api.GetAsync($"/Area/GetByID/{id}");
        Assert.Equal("Garagem", (string)corpo!["dados"]!["descricao"]!);
        (_, corpo) = await api.GetAsync("/Area/GetAll");
        Assert.Equal(id, (int)corpo!["dados"]!.AsArray().Single()!["id"]!);

        (status, _) = await api.DeleteAsync($"/Area/Delete/{id}");
        Assert.Equal(HttpStatusCode.NoContent, status);
        Assert.Equal("0", api.Valor("SELECT COUNT(*) FROM TB_AREA"));
        Assert.Equal($"O operador deletou a área com o ID {id}.", api.Valor("SELECT dsc_Operacao FROM TB_LOGOPERACAO WHERE id_Funcao = 24 ORDER BY id_LogOperacao DESC"));
    }

    [Fact]
    public async Task Acessos_cria_altera_lista_e_apaga()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();

        var (status, corpo) = await api.PostAsync("/Acessos/Create", new { Descricao = "Comercial", Segunda = 1, Sexta = 1, Feriado = 0, HoraInicial = "0800", HoraFinal = "1800" });
        Assert.Equal(HttpStatusCode.Created, status);
        var id = (int)corpo!["dados"]!["id"]!;
        Assert.Equal("Comercial|1|1|0800|1800", api.Valor("SELECT dsc_Acesso || '|' || ind_Segunda || '|' || ind_Sexta || '|' || hr_HoraInicial || '|' || hr_HoraFinal FROM TB_ACESSO WHERE id_Acesso = @p0", id));

        // The update is allowed under AcessosSistema (19), as the delete and its log are.
        api.Sql("UPDATE TB_FUNCAOOPERADOR SET ind_Alterar = 0 WHERE id_Operador = 1 AND id_Funcao = 18");
        (status, _) = await api.PutAsync($"/Acessos/Update/{id}", new { Descricao = "Noturno", Sabado = 1, HoraInicial = "1800", HoraFinal = "2300" });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("Noturno|1|1800|2300", api.Valor("SELECT dsc_Acesso || '|' || ind_Sabado || '|' || hr_HoraInicial || '|' || hr_HoraFinal FROM TB_ACESSO WHERE id_Acesso = @p0", id));

        (_, corpo) = await api.GetAsync("/Acessos/GetAll");
        Assert.Equal("Noturno", (string)corpo!["dados"]!.AsArray().Single()!["descricao"]!);

        (status, _) = await api.DeleteAsync($"/Acessos/Delete/{id}");
        Assert.Equal(HttpStatusCode.NoContent, status);
        Assert.Equal("0", api.Valor("SELECT COUNT(*) FROM TB_ACESSO"));
    }

    [Fact]
    public async Task Feriados_cria_lista_e_apaga()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();

        var (status, corpo) = await api.PostAsync("/Feriados/Create", new[] { new { Descricao = "Natal", Data = "20251225", Ativo = 1 }, new { Descricao = "Ano novo", Data = "20260101", Ativo = 1 } });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("Natal|20251225", api.Valor("SELECT dsc_Feriado || '|' || dt_feriado FROM TB_FERIADO ORDER BY id_Feriado"));

        (_, corpo) = await api.GetAsync("/Feriados/GetAll");
        var ids = corpo!["dados"]!.AsArray().Select(f => (int)f!["id"]!).ToList();
        Assert.Equal(2, ids.Count);

        (status, _) = await api.PostAsync("/Feriados/Delete", new { IDs = ids });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("0", api.Valor("SELECT COUNT(*) FROM TB_FERIADO"));
    }

    [Fact]
    public async Task Horario_invertido_area_repetida_e_operador_sem_funcao_sao_recusados()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();
        await api.PostAsync("/Area/Create", new { Descricao = "Portaria", Ativo = 1, ind_Externo = 0 });

        var (status, corpo) = await api.PostAsync("/Acessos/Create", new { Descricao = "Invertido", HoraInicial = "1800", HoraFinal = "0800" });
        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.False((bool)corpo!["sucesso"]!);
        (status, _) = await api.PostAsync("/Area/Create", new { Descricao = "Portaria", Ativo = 1, ind_Externo = 0 });
        Assert.Equal(HttpStatusCode.BadRequest, status);

        api.OperadorSemFuncoes();
        await api.LoginAsync("semfuncao");
        (status, _) = await api.DeleteAsync("/Area/Delete/1");
        Assert.Equal(HttpStatusCode.Unauthorized, status);
        // The holiday refusals say "não pode", not "não tem permissão", so they answer 400.
        (status, corpo) = await api.PostAsync("/Feriados/Create", new[] { new { Descricao = "Natal", Data = "20251225", Ativo = 1 } });
        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.Contains("não pode criar", (string)corpo!["mensagens"]![0]!["mensagem"]!);
        Assert.Equal("1|0|0", api.Valor("SELECT (SELECT COUNT(*) FROM TB_AREA) || '|' || (SELECT COUNT(*) FROM TB_ACESSO) || '|' || (SELECT COUNT(*) FROM TB_FERIADO)"));
    }
}
