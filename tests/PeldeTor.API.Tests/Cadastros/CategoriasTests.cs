using System.Net;

namespace PeldeTor.API.Tests;

/// <summary>Categories and their configuration (areas and schedules), behind the licence check.</summary>
public class CategoriasTests
{
    [Fact]
    public async Task Categorias_cria_altera_le_conta_e_apaga_movendo_as_pessoas()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();

        var (status, corpo) = await api.PostAsync("/Categorias/Create", new { Descricao = "Terceiros", Ativo = 1, Visitante = 0 });
        Assert.Equal(HttpStatusCode.Created, status);
        var terceiros = (int)corpo!["dados"]!["id"]!;
        (_, corpo) = await api.PostAsync("/Categorias/Create", new { Descricao = "Fixos", Ativo = 1, Visitante = 0 });
        var fixos = (int)corpo!["dados"]!["id"]!;
        // The new category is given to the administrators.
        Assert.Equal("1", api.Valor("SELECT ind_Deletar FROM TB_CATEGORIAOPERADOR WHERE id_Categoria = @p0 AND id_Operador = 1", terceiros));

        (status, _) = await api.PutAsync($"/Categorias/Update/{terceiros}", new { Descricao = "Prestadores", Ativo = 0, Visitante = 1 });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("Prestadores|0|1", api.Valor("SELECT dsc_Categoria || '|' || ind_Ativo || '|' || ind_Visitante FROM TB_CATEGORIA WHERE id_Categoria = @p0", terceiros));

        (_, corpo) = await api.GetAsync($"/Categorias/GetByID/{terceiros}");
        Assert.Equal("Prestadores", (string)corpo!["dados"]!["descricao"]!);
        (_, corpo) = await api.GetAsync("/Categorias/GetAll");
        Assert.Equal(2, corpo!["dados"]!.AsArray().Count);

        api.Pessoa("300", categoria: terceiros);
        api.Pessoa("301", categoria: terceiros);
        (_, corpo) = await api.GetAsync($"/Categorias/GetTotalPessoasByID/{terceiros}");
        Assert.Equal(2, (int)corpo!["dados"]!["total"]!);

        (status, _) = await api.DeleteAsync($"/Categorias/Delete/{terceiros}?CategoriaNova={fixos}");
        Assert.Equal(HttpStatusCode.NoContent, status);
        Assert.Equal("0", api.Valor("SELECT COUNT(*) FROM TB_CATEGORIA WHERE id_Categoria = @p0", terceiros));
        Assert.Equal("2", api.Valor("SELECT COUNT(*) FROM TB_PESSOA WHERE id_Categoria = @p0", fixos));
    }

    [Fact]
    public async Task Configuracao_cria_altera_lista_e_apaga_areas_e_horarios_da_categoria()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();
        api.Sql("INSERT INTO TB_CATEGORIA (id_Categoria, dsc_Categoria, ind_Visitante, ind_Ativo) VALUES (1, 'Fixos', 0, 1)");
        api.Sql("INSERT INTO TB_EMPRESA (id_Empresa, dsc_Empresa, ind_Ativo) VALUES (1, 'Acme', 1)");
        api.Sql("INSERT INTO TB_DEPARTAMENTO (id_Departamento, dsc_Departamento, ind_Ativo) VALUES (1, 'Compras', 1), (2, 'Vendas', 1)");
        api.Sql("INSERT INTO TB_AREA (id_Area, dsc_Area, ind_Ativo, ind_Externo) VALUES (1, 'Portaria', 1, 0), (2, 'Garagem', 1, 0)");
        api.Sql("INSERT INTO TB_ACESSO (id_Acesso, dsc_Acesso, hr_HoraInicial, hr_HoraFinal) VALUES (1, 'Comercial', '0800', '1800')");

        var (status, corpo) = await api.PostAsync("/Categorias/ConfiguracaoCreate", new { Categoria = 1, Empresa = 1, Departamento = 1, Areas = new[] { 1, 2 }, Acessos = new[] { 1 } });
        Assert.Equal(HttpStatusCode.Created, status);
        var id = (int)corpo!["dados"]!["id"]!;
        Assert.Equal("2", api.Valor("SELECT COUNT(*) FROM TB_CONFIGURACAOCATEGORIAAREAS WHERE id_ConfiguracaoCategoria = @p0", id));
        Assert.Equal("1", api.Valor("SELECT id_Acesso FROM TB_CONFIGURACAOCATEGORIAACESSOS WHERE id_ConfiguracaoCategoria = @p0", id));

        // A category holds one configuration only.
        (status, _) = await api.PostAsync("/Categorias/ConfiguracaoCreate", new { Categoria = 1, Empresa = 1, Departamento = 1, Areas = new[] { 1 }, Acessos = new int[0] });
        Assert.Equal(HttpStatusCode.BadRequest, status);

        (status, _) = await api.PutAsync($"/Categorias/ConfiguracaoUpdate/{id}", new { Categoria = 1, Empresa = 1, Departamento = 2, Areas = new[] { 2 }, Acessos = new int[0] });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("2", api.Valor("SELECT id_Departamento FROM TB_CONFIGURACAOCATEGORIA WHERE id_ConfiguracaoCategoria = @p0", id));
        Assert.Equal("2", api.Valor("SELECT group_concat(id_Area) FROM TB_CONFIGURACAOCATEGORIAAREAS WHERE id_ConfiguracaoCategoria = @p0", id));
        Assert.Equal("0", api.Valor("SELECT COUNT(*) FROM TB_CONFIGURACAOCATEGORIAACESSOS WHERE id_ConfiguracaoCategoria = @p0", id));

        (_, corpo) = await api.GetAsync("/Categorias/ConfiguracaoGetAll");
        var configuracao = corpo!["dados"]!.AsArray().Single()!;
        Assert.Equal(2, (int)configuracao["departamento"]!);
        Assert.Equal(2, (int)configuracao["areas"]![0]!);

        (status, _) = await api.DeleteAsync($"/Categorias/ConfiguracaoDelete/{id}");
        Assert.Equal(HttpStatusCode.NoContent, status);
        Assert.Equal("0", api.Valor("SELECT COUNT(*) FROM TB_CONFIGURACAOCATEGORIA"));
        Assert.Equal("0", api.Valor("SELECT COUNT(*) FROM TB_CONFIGURACAOCATEGORIAAREAS"));
    }

    [Fact]
    public async Task Categoria_nova_desconhecida_area_desconhecida_e_operador_sem_funcao_sao_recusados()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();
        api.Pessoa("300", categoria: 1);

        // Without CategoriaNova (0, no such category), or with the category itself, the delete is
        // refused and its people stay.
        var (status, _) = await api.DeleteAsync("/Categorias/Delete/1");
        Assert.Equal(HttpStatusCode.BadRequest, status);
        (status, _) = await api.DeleteAsync("/Categorias/Delete/1?CategoriaNova=1");
        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.Equal("1", api.Valor("SELECT id_Categoria FROM TB_PESSOA WHERE PIN = '300'"));
        (status, _) = await api.PostAsync("/Categorias/ConfiguracaoCreate", new { Categoria = 1, Empresa = 1, Departamento = 1, Areas = new[] { 9 }, Acessos = new int[0] });
        Assert.Equal(HttpStatusCode.BadRequest, status);

        api.OperadorSemFuncoes();
        await api.LoginAsync("semfuncao");
        (status, _) = await api.PostAsync("/Categorias/Create", new { Descricao = "Outra", Ativo = 1, Visitante = 0 });
        Assert.Equal(HttpStatusCode.Unauthorized, status);
        (status, _) = await api.DeleteAsync("/Categorias/Delete/1?CategoriaNova=1");
        Assert.Equal(HttpStatusCode.Unauthorized, status);
        (status, _) = await api.GetAsync("/Categorias/GetTotalPessoasByID/1");
        Assert.Equal(HttpStatusCode.Unauthorized, status);
        Assert.Equal("1", api.Valor("SELECT COUNT(*) FROM TB_CATEGORIA"));
    }
}
