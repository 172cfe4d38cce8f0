using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using PeldeTor.Domain.Enums;

namespace PeldeTor.API.Tests;

/// <summary>
/// Reading and rewriting the API's settings (the fixture's copy of appsettings.json), and the
/// message that tells the Servidor on port 5004 of tconnect.servidor (mapped to 127.0.0.1 in
/// /etc/hosts, as .ci/run does).
/// </summary>
public class SettingsTests
{
    [Fact]
    public async Task Configuracoes_sao_lidas_gravadas_e_enviadas_ao_Servidor()
    {
        using var api = ApiTConnect.IniciarAtrasDaLicenca();
        await api.LoginAsync();

        var (status, corpo) = await api.GetAsync("/Settings/GetAppSettings");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal(10, (int)corpo!["dados"]!["apiSettings"]!["timeoutFacial"]!);

        var apiSettings = corpo["dados"]!["apiSettings"]!.DeepClone();
        apiSettings["timeoutFacial"] = 25;
        apiSettings["senhaForte"] = true;

        // Port 5004 is the Servidor's too (its tests bind it): held only while this request runs.
        var servidor = new TcpListener(IPAddress.Loopback, 5004);
        try { servidor.Start(); }
        catch (SocketException e) { Assert.Fail($"A porta 127.0.0.1:5004 está ocupada ({e.SocketErrorCode}); o teste precisa dela livre."); }
        string mensagem;
        try
        {
            (status, _) = await api.PostAsync("/Settings/AtualizarAppSettings", new
            {
                apiSettings,
                frontSettings = new { tempoInatividade = 15, portaAPIControlID = 16501 }
            });
            Assert.Equal(HttpStatusCode.OK, status);

            using var cliente = await servidor.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(10));
            using var leitor = new StreamReader(cliente.GetStream(), Encoding.UTF8);
            mensagem = await leitor.ReadToEndAsync().WaitAsync(TimeSpan.FromSeconds(10));
        }
        finally { servidor.Stop(); }

        var enviada = JsonNode.Parse(mensagem)!;
        Assert.Equal((int)MensagemSocketEnum.AtualizarAppSettings, (int)enviada["tipoMensagem"]!);
        Assert.Equal(25, (int)enviada["Mensagem"]!["timeoutFacial"]!);

        var arquivo = JsonNode.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(api.Banco)!, "appsettings.json")))!;
        Assert.True((bool)arquivo["APISettings"]!["senhaForte"]!);
        Assert.Equal(15, (int)arquivo["FrontSettings"]!["tempoInatividade"]!);

        (_, corpo) = await api.GetAsync("/Settings/GetAppSettings");
        Assert.Equal(25, (int)corpo!["dados"]!["apiSettings"]!["timeoutFacial"]!);
    }
}
