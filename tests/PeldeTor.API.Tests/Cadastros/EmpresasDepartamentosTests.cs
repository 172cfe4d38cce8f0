using System.Net;

namespace PeldeTor.API.Tests;

/// <summary>Companies and departments, behind the licence check, logged in as the administrator.</summary>
public class EmpresasDepartamentosTests
{
    [Fact]
    public async Task Empresas_cria_altera_le_conta_e_apaga_movendo_as_pessoas()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();

        var (status, corpo) = await api.PostAsync("/Empresas/Create", new { Descricao = "Acme", Ativo = 1, Observacao = "matriz" });
        Assert.Equal(HttpStatusCode.Created, status);
        var acme = (int)corpo!["dados"]!["id"]!;
        (_, corpo) = await api.PostAsync("/Empresas/Create", new { Descricao = "Beta", Ativo = 1 });
        var beta = (int)corpo!["dados"]!["id"]!;
        Assert.Equal("Acme", api.Valor("SELECT dsc_Empresa FROM TB_EMPRESA WHERE id_Empresa = @p0", acme));

        (status, corpo) = await api.PutAsync($"/Empresas/Update/{acme}", new { Descricao = "Acme SA", Ativo = 0, Observacao = "filial" });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("Acme SA|0|filial", api.Valor("SELECT dsc_Empresa || '|' || ind_Ativo || '|' || dsc_Observacao FROM TB_EMPRESA WHERE id_Empresa = @p0", acme));

        (status, corpo) = await api.GetAsync($"/Empresas/GetByID/{acme}");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("Acme SA", (string)corpo!["dados"]!["descricao"]!);
        (_, corpo) = await api.GetAsync("/Empresas/GetAll");
        Assert.Equal(2, corpo!["dados"]!.AsArray().Count);

        api.Pessoa("100", empresa: acme);
        api.Pessoa("101", empresa: acme);
        (_, corpo) = await api.GetAsync($"/Empresas/GetTotalPessoasByID/{acme}");
        Assert.Equal(2, (int)corpo!["dados"]!["pessoasPorEmpresa"]!);

        // Deleting with EmpresaNova moves its people there.
        (status, _) = await api.DeleteAsync($"/Empresas/Delete/{acme}?EmpresaNova={beta}");
        Assert.Equal(HttpStatusCode.NoContent, status);
        Assert.Equal("0", api.Valor("SELECT COUNT(*) FROM TB_EMPRESA WHERE id_Empresa = @p0", acme));
        Assert.Equal("2", api.Valor("SELECT COUNT(*) FROM TB_PESSOA WHERE id_Empresa = @p0", beta));
        Assert.Equal("1", api.Valor("SELECT id_Operador FROM TB_LOGOPERACAO WHERE id_Funcao = 34 ORDER BY id_LogOperacao DESC"));

        // Without EmpresaNova its people are made inactive and left without a company.
        (status, _) = await api.DeleteAsync($"/Empresas/Delete/{beta}");
        Assert.Equal(HttpStatusCode.NoContent, status);
        Assert.Equal("0", api.Valor("SELECT COUNT(*) FROM TB_EMPRESA"));
        Assert.Equal("0|", api.Valor("SELECT ind_Ativo || '|' || IFNULL(id_Empresa, '') FROM TB_PESSOA WHERE PIN = '100'"));
    }

    [Fact]
    public async Task Departamentos_cria_altera_le_conta_e_apaga_movendo_as_pessoas()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();

        var (status, corpo) = await api.PostAsync("/Departamentos/Create", new { Descricao = "Compras", Ativo = 1 });
        Assert.Equal(HttpStatusCode.Created, status);
        var compras = (int)corpo!["dados"]!["id"]!;
        (_, corpo) = await api.PostAsync("/Departamentos/Create", new { Descricao = "Vendas", Ativo = 1 });
        var vendas = (int)corpo!["dados"]!["id"]!;

        (status, _) = await api.PutAsync($"/Departamentos/Update/{compras}", new { Descricao = "Suprimentos", Ativo = 0 });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("Suprimentos|0", api.Valor("SELECT dsc_Departamento || '|' || ind_Ativo FROM TB_DEPARTAMENTO WHERE id_Departamento = @p0", compras));

        (_, corpo) = await api.GetAsync($"/Departamentos/GetByID/{compras}");
        Assert.Equal("Suprimentos", (string)corpo!["dados"]!["descricao"]!);
        (_, corpo) = await api.GetAsync("/Departamentos/GetAll");
        Assert.Equal(2, corpo!["dados"]!.AsArray().Count);

        api.Pessoa("200", departamento: compras);
        (_, corpo) = await api.GetAsync($"/Departamentos/GetTotalPessoasByID/{compras}");
        Assert.Equal(1, (int)corpo!["dados"]!["totalPessoas"]!);

        (status, _) = await api.DeleteAsync($"/Departamentos/Delete/{compras}?DepartamentoNovo={vendas}");
        Assert.Equal(HttpStatusCode.NoContent, status);
        Assert.Equal("0", api.Valor("SELECT COUNT(*) FROM TB_DEPARTAMENTO WHERE id_Departamento = @p0", compras));
        Assert.Equal(vendas.ToString(), api.Valor("SELECT id_Departamento FROM TB_PESSOA WHERE PIN = '200'"));
    }

    [Fact]
    public async Task Descricao_repetida_destino_desconhecido_e_operador_sem_funcao_sao_recusados()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();
        await api.PostAsync("/Empresas/Create", new { Descricao = "Acme", Ativo = 1 });

        var (status, corpo) = await api.PostAsync("/Empresas/Create", new { Descricao = "Acme", Ativo = 1 });
        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.False((bool)corpo!["sucesso"]!);
        (status, _) = await api.DeleteAsync("/Departamentos/Delete/1?DepartamentoNovo=99");
        Assert.Equal(HttpStatusCode.BadRequest, status);
        (status, _) = await api.GetAsync("/Empresas/GetByID/99");
        Assert.Equal(HttpStatusCode.NotFound, status);

        api.OperadorSemFuncoes();
        await api.LoginAsync("semfuncao");
        (status, _) = await api.PostAsync("/Departamentos/Create", new { Descricao = "Compras", Ativo = 1 });
        Assert.Equal(HttpStatusCode.Unauthorized, status);
        (status, _) = await api.GetAsync("/Empresas/GetAll");
        Assert.Equal(HttpStatusCode.Unauthorized, status);
        (status, _) = await api.GetAsync("/Empresas/GetTotalPessoasByID/1");
        Assert.Equal(HttpStatusCode.Unauthorized, status);
        Assert.Equal("1", api.Valor("SELECT COUNT(*) FROM TB_EMPRESA"));
    }
}
