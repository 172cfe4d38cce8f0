using System.Net;
using PeldeTor.Infra.Services;

namespace PeldeTor.API.Tests;

/// <summary>
/// Maintenance queries: a read comes back as rows, anything else is refused by SqlQueryValidator.
/// </summary>
public class ManutencaoTests
{
    [Fact]
    public async Task Consulta_devolve_as_linhas_e_escrita_e_recusada()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();

        var (status, corpo) = await api.PostAsync("/Manutencao/ExeQuery", new { query = "SELECT id_Operador, dsc_Nome FROM TB_OPERADOR ORDER BY id_Operador" });
        Assert.Equal(HttpStatusCode.OK, status);
        var linhas = corpo!["dados"]!.AsArray();
        Assert.Equal(2, linhas.Count);
        Assert.Equal("dsc_Nome", (string)linhas[0]!["linha"]![1]!["coluna"]!);
        Assert.Equal("admin", (string)linhas[0]!["linha"]![1]!["valor"]!);
        Assert.Equal("tConnect", (string)linhas[1]!["linha"]![1]!["valor"]!);

        (status, corpo) = await api.PostAsync("/Manutencao/ExeQuery", new { query = "UPDATE TB_OPERADOR SET dsc_Nome = 'x'" });
        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.Contains("Query inválida", (string)corpo!["mensagens"]![0]!["mensagem"]!);
        Assert.DoesNotContain("Stack", (string)corpo!["mensagens"]![0]!["mensagem"]!);

        (_, corpo) = await api.PostAsync("/Manutencao/ExeQuery", new { query = "SELECT COUNT(*) FROM TB_OPERADOR WHERE dsc_Nome = 'admin'" });
        Assert.Equal(1, (int)corpo!["dados"]![0]!["linha"]![0]!["valor"]!);
    }

    [Theory]
    [InlineData("select * from TB_PESSOA where dsc_Nome like 'A%'", true)]
    [InlineData("WITH t AS (SELECT 1 AS n) SELECT n FROM t", true)]
    [InlineData("BACKUP DATABASE TCONNECT TO DISK = 'c:\\tconnect.bak'", true)]
    [InlineData("BACKUP DATABASE TCONNECT TO DISK = 'c:\\tconnect.bak'; DELETE FROM TB_OPERADOR", false)]
    [InlineData("  ", false)]
    [InlineData("INSERT INTO TB_AREA (dsc_Area) VALUES ('x')", false)]
    [InlineData("SELECT 1; DROP TABLE TB_OPERADOR", false)]
    [InlineData("SELECT 1; SELECT 2", false)]
    [InlineData("SELECT * FROM TB_OPERADOR -- comentário", false)]
    [InlineData("SELECT dsc_Nome FROM TB_OPERADOR UNION SELECT dsc_Senha FROM TB_OPERADOR", false)]
    [InlineData("SELECT * FROM TB_OPERADOR WHERE dsc_Nome = '' OR ''", false)]
    public void Validador_deixa_passar_so_leitura(string query, bool valida)
    {
        var validador = new SqlQueryValidator();

        Assert.Equal(valida, validador.ValidateSelectQuery(query));
        Assert.Equal(valida, validador.GetValidationError() == string.Empty);
    }
}
