using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;

namespace Hardwareless.Tests;

/// <summary>api/Licenca. No licence can be made here, so only the refusals and the machine id show.</summary>
public class LicencaTests
{
    [Fact]
    public async Task Carregar_recusa_o_que_nao_decifra_e_nada_fica_gravado()
    {
        await using var amb = await Ambiente.IniciarAsync();
        var arquivo = new MultipartFormDataContent { { new StringContent("bm90IGEgbGljZW5jZQ=="), "arquivo", "12345678.lic" } };

        var carregar = await amb.Http.PostAsync("api/Licenca/carregar", arquivo);
        var detalhes = await amb.Http.GetAsync("api/Licenca/detalhes");

        Assert.Equal(HttpStatusCode.InternalServerError, carregar.StatusCode);
        Assert.Equal(0L, amb.Valor("SELECT COUNT(*) FROM HardwarelessLicenciamento"));
        Assert.Equal(HttpStatusCode.NotFound, detalhes.StatusCode);
    }

    [Fact]
    public async Task IdServidor_traz_o_id_da_maquina()
    {
        await using var amb = await Ambiente.IniciarAsync();

        var corpo = await amb.Http.GetFromJsonAsync<JsonObject>("api/Licenca/idServidor");

        Assert.Matches("^[0-9A-F]{8}$", (string?)corpo!["result"]!["idMaquina"]);
        Assert.Equal(Environment.MachineName, (string?)corpo["result"]!["nomeHost"]);
    }
}
