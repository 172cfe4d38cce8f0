using IntegrationHV.Aggregates.Common;
using IntegrationHV.Aggregates.Requests.UserInfo;
using IntegrationHV.Aggregates.Requests.UserInfo.Record;
using Newtonsoft.Json.Linq;

namespace Integrations.Tests;

public class HikvisionTests
{
    private static HikVisionData Terminal(ServidorDeCaptura s) => new() { RequestURL = "http://127.0.0.1", RequestPort = s.Porta.ToString(), FacialUser = "admin", FacialPassword = "admin", Timeout = 5 };

    [Fact]
    public void CadastroDeUsuarioVaiEmJsonSemNulosComValidadePadrao()
    {
        using var s = new ServidorDeCaptura();
        s.Respostas.Enqueue("{\"statusCode\":1,\"statusString\":\"OK\"}");

        var status = new IntegrationHV.EntryPoint.IntegrationHV().UserInfoRecord(new UserInfoRecordRequest { UserInfo = new UserInfo { employeeNo = "15", name = "Ana" } }, Terminal(s));

        Assert.Equal(1, status.statusCode);
        var (metodo, url, corpo) = s.Pedidos.Single();
        Assert.Equal("POST", metodo);
        Assert.Equal("/ISAPI/AccessControl/UserInfo/Record?format=json", url);
        var usuario = JObject.Parse(corpo)["UserInfo"]!;
        Assert.Equal("15", (string)usuario["employeeNo"]!);
        Assert.Null(usuario["password"]);
        Assert.Contains("\"beginTime\":\"2000-01-01T00:00:00\"", corpo);
        Assert.Contains("\"endTime\":\"2037-12-31T00:00:00\"", corpo);
    }

    [Fact]
    public void LogsDeUmaBuscaComMaisDe32767Eventos()
    {
        using var s = new ServidorDeCaptura();
        s.Respostas.Enqueue("{\"AcsEvent\":{\"searchID\":\"1\",\"totalMatches\":40000,\"responseStatusStrg\":\"OK\",\"numOfMatches\":1,\"InfoList\":[{\"major\":5,\"minor\":75,\"time\":\"2024-01-01T08:00:00\",\"employeeNoString\":\"15\"}]}}");

        var logs = new IntegrationHV.EntryPoint.IntegrationHV().GetLogs(Terminal(s), "2024-01-01T00:00:00", "2024-01-02T00:00:00");

        Assert.Equal("15", logs.Single().employeeNoString);
    }

    [Fact]
    public void ExcluirTodosMandaCondicaoSemLista()
    {
        using var s = new ServidorDeCaptura();
        s.Respostas.Enqueue("{\"statusCode\":1}");

        new IntegrationHV.EntryPoint.IntegrationHV().UserInfoDeleteALL(Terminal(s));

        var (metodo, url, corpo) = s.Pedidos.Single();
        Assert.Equal(("PUT", "/ISAPI/AccessControl/UserInfo/Delete?format=json"), (metodo, url));
        Assert.Equal("{\"UserInfoDelCond\":{}}", corpo);
    }
}
