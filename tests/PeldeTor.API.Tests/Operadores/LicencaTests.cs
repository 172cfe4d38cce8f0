using System.Net;
using System.Text;
using Microsoft.Data.Sqlite;

namespace PeldeTor.API.Tests;

/// <summary>
/// The licence jobs in the program as started: they run without a licence, and no licence can be
/// made here, so an uploaded file is stored but licenses nothing.
/// </summary>
public class LicencaTests
{
    static async Task<HttpStatusCode> EnviarArquivoAsync(ApiTConnect api, string nome, string conteudo)
    {
        using var formulario = new MultipartFormDataContent { { new ByteArrayContent(Encoding.UTF8.GetBytes(conteudo)), "file", nome } };
        using var resposta = await api.Http.PostAsync("/Licenca/AdicionarOuAtualizar", formulario);
        return resposta.StatusCode;
    }

    static List<(string Numero, string Licenca)> Licencas(ApiTConnect api)
    {
        using var conexao = new SqliteConnection($"Data Source={api.Banco}");
        conexao.Open();
        using var comando = conexao.CreateCommand();
        comando.CommandText = "SELECT dsc_Numero, dsc_Licenca FROM TB_LICENCIAMENTO";
        using var leitor = comando.ExecuteReader();
        var linhas = new List<(string, string)>();
        while (leitor.Read()) linhas.Add((leitor.GetString(0), leitor.GetString(1)));
        return linhas;
    }

    [Fact]
    public async Task Arquivo_que_nao_e_licenca_e_guardado_e_nada_licenciado_passa()
    {
        using var api = ApiTConnect.Iniciar();
        await api.LoginAsync();

        var (status, corpo) = await api.GetAsync("/Licenca/GetIdServidor");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(LicenseNew.Server.GetHash(), (string)corpo!["dados"]!["id"]!);

        (status, corpo) = await api.GetAsync("/Licenca/GetLicenca");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Null(corpo!["dados"]);

        Assert.Equal(HttpStatusCode.OK, await EnviarArquivoAsync(api, "TC-0001.lic", "não é uma licença"));
        Assert.Equal([("TC-0001", "não é uma licença")], Licencas(api));
        // A second file replaces the row.
        Assert.Equal(HttpStatusCode.OK, await EnviarArquivoAsync(api, "TC-0002.lic", "outra coisa"));
        Assert.Equal([("TC-0002", "outra coisa")], Licencas(api));

        (_, corpo) = await api.GetAsync("/Licenca/GetLicenca");
        Assert.Null(corpo!["dados"]);
        (status, _) = await api.GetAsync("/Funcoes/GetAll");
        Assert.Equal(HttpStatusCode.Unauthorized, status);
    }
}
