using System.Net;

namespace PeldeTor.API.Tests;

/// <summary>Custom fields and vehicles, behind the licence check.</summary>
public class CamposVeiculosTests
{
    [Fact]
    public async Task CamposCustomizaveis_cria_altera_lista_e_apaga()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();

        var (status, corpo) = await api.PostAsync("/CamposCustomizaveis/Create", new { Parametro = "Crachá", TamanhoCampo = 20, Habilitado = 1, Obrigatorio = 0, Pessoa = 1, Visitante = 0 });
        Assert.Equal(HttpStatusCode.Created, status);
        var id = (int)corpo!["dados"]!["id"]!;
        Assert.Equal("Crachá|20|1", api.Valor("SELECT dsc_Parametro || '|' || dsc_TamanhoCampo || '|' || ind_Pessoa FROM TB_CONFIGURACAO WHERE id_Configuracao = @p0", id));

        (status, _) = await api.PutAsync($"/CamposCustomizaveis/Update/{id}", new { Parametro = "Matrícula", TamanhoCampo = 10, Habilitado = 1, Obrigatorio = 1, Pessoa = 1, Visitante = 1 });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("Matrícula|10|1|1", api.Valor("SELECT dsc_Parametro || '|' || dsc_TamanhoCampo || '|' || ind_Obrigatorio || '|' || ind_Visitante FROM TB_CONFIGURACAO WHERE id_Configuracao = @p0", id));

        (_, corpo) = await api.GetAsync("/CamposCustomizaveis/GetAll");
        Assert.Equal("Matrícula", (string)corpo!["dados"]!.AsArray().Single()!["parametro"]!);

        (status, _) = await api.DeleteAsync($"/CamposCustomizaveis/Delete/{id}");
        Assert.Equal(HttpStatusCode.NoContent, status);
        Assert.Equal("0", api.Valor("SELECT COUNT(*) FROM TB_CONFIGURACAO"));
    }

    [Fact]
    public async Task Veiculos_cria_altera_procura_filtra_e_apaga()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();

        var (status, corpo) = await api.PostAsync("/Veiculos/Create", new { Placa = "ABC1D23", Marca = "Fiat", Modelo = "Uno", Cor = "Prata" });
        Assert.Equal(HttpStatusCode.Created, status);
        var id = (int)corpo!["dados"]!["id"]!;
        await api.PostAsync("/Veiculos/Create", new { Placa = "XYZ9K87", Marca = "Ford", Modelo = "Ka", Cor = "Preto" });

        (status, _) = await api.PutAsync($"/Veiculos/Update/{id}", new { Placa = "ABC1D23", Marca = "Fiat", Modelo = "Mobi", Cor = "Branco" });
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("Mobi|Branco", api.Valor("SELECT dsc_Modelo || '|' || dsc_Cor FROM TB_VEICULO WHERE id_Veiculo = @p0", id));

        (status, corpo) = await api.GetAsync("/Veiculos/GetByPlaca/ABC1D23");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("Mobi", (string)corpo!["dados"]!["modelo"]!);
        (status, _) = await api.GetAsync("/Veiculos/GetByPlaca/NAO0000");
        Assert.Equal(HttpStatusCode.NotFound, status);

        // A vehicle of a person is found by the filter like any other.
        api.Pessoa("400");
        api.Sql("INSERT INTO TB_PESSOAVEICULO (id_Veiculo, PIN) VALUES (@p0, '400')", id);
        (_, corpo) = await api.GetAsync("/Veiculos/FiltrarVeiculos?marca=Fi&start=0&limit=10");
        Assert.Equal(id, (int)corpo!["dados"]!.AsArray().Single()!["id"]!);
        (_, corpo) = await api.GetAsync("/Veiculos/FiltrarVeiculos?start=1&limit=1");
        Assert.Equal("XYZ9K87", (string)corpo!["dados"]!.AsArray().Single()!["placa"]!);
        Assert.Equal(2, (int)corpo["quantidade"]!);

        (status, _) = await api.DeleteAsync($"/Veiculos/Delete/{id}");
        Assert.Equal(HttpStatusCode.NoContent, status);
        Assert.Equal("0|0", api.Valor("SELECT (SELECT COUNT(*) FROM TB_VEICULO WHERE id_Veiculo = @p0) || '|' || (SELECT COUNT(*) FROM TB_PESSOAVEICULO)", id));
    }

    [Fact]
    public async Task Placa_e_campo_repetidos_e_operador_sem_funcao_sao_recusados()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();
        await api.PostAsync("/Veiculos/Create", new { Placa = "ABC1D23" });
        await api.PostAsync("/CamposCustomizaveis/Create", new { Parametro = "Cracha", TamanhoCampo = 20 });

        var (status, _) = await api.PostAsync("/Veiculos/Create", new { Placa = "ABC1D23" });
        Assert.Equal(HttpStatusCode.BadRequest, status);
        (status, _) = await api.PostAsync("/CamposCustomizaveis/Create", new { Parametro = "CRACHA", TamanhoCampo = 5 });
        Assert.Equal(HttpStatusCode.BadRequest, status);

        api.OperadorSemFuncoes();
        await api.LoginAsync("semfuncao");
        (status, _) = await api.PostAsync("/Veiculos/Create", new { Placa = "XYZ9K87" });
        Assert.Equal(HttpStatusCode.Unauthorized, status);
        (status, _) = await api.DeleteAsync("/CamposCustomizaveis/Delete/1");
        Assert.Equal(HttpStatusCode.Unauthorized, status);
        Assert.Equal("1|1", api.Valor("SELECT (SELECT COUNT(*) FROM TB_VEICULO) || '|' || (SELECT COUNT(*) FROM TB_CONFIGURACAO)"));
    }
}
