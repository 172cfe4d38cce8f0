using System.Net.Http.Json;
using System.Text.Json.Nodes;

namespace Hardwareless.Tests;

/// <summary>
/// Online mode as a terminal at 127.0.0.1 drives it: keep-alive, the access question
/// (new_user_identified, answered with the decision) and the SecBox door notification.
/// </summary>
public class ModoOnlineTests
{
    /// <summary>Monday 2030-01-07 10:00, in the terminal's clock (local time as Unix seconds).</summary>
    static readonly DateTime Segunda10h = new(2030, 1, 7, 10, 0, 0);

    static long Unix(DateTime hora) => new DateTimeOffset(hora, TimeSpan.Zero).ToUnixTimeSeconds();

    static async Task<JsonObject> Identificar(Ambiente amb, string registration, DateTime hora)
    {
        var form = new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["device_id"] = "478435", ["event"] = "7", ["identifier_id"] = "1", ["portal_id"] = "1",
            ["registration"] = registration, ["time"] = Unix(hora).ToString(), ["user_id"] = "12",
            ["user_name"] = "Ana", ["user_has_image"] = "1", ["card_value"] = "0"
        });
        var resposta = await amb.Http.PostAsync("api/ModoOnline/new_user_identified.fcgi", form);
        return (JsonObject)(await resposta.Content.ReadFromJsonAsync<JsonObject>())!["result"]!;
    }

    [Fact]
    public async Task Device_is_alive_responde_sessao_valida()
    {
        await using var amb = await Ambiente.IniciarAsync();

        var corpo = await (await amb.Http.PostAsync("api/ModoOnline/device_is_alive.fcgi?device_id=478435", null)).Content.ReadFromJsonAsync<JsonObject>();

        Assert.True((bool)corpo!["session_is_valid"]!);
    }

    [Fact]
    public async Task Acesso_com_secbox_abre_e_a_passagem_so_vale_quando_a_porta_abre()
    {
        await using var amb = await Ambiente.IniciarAsync();
        amb.Area();
        amb.Pessoa("1001");
        amb.Terminal("127.0.0.1", secBox: true);

        var decisao = await Identificar(amb, "1001", Segunda10h);
        var areaAntes = amb.Valor("SELECT id_AreaAtual FROM TB_PESSOA WHERE PIN = '1001'");
        await amb.Http.PostAsJsonAsync("api/notifications/secbox", new { secbox = new { id = 65793, open = true }, time = Unix(Segunda10h) });

        Assert.Equal(7, (int)decisao["event"]!);
        Assert.Equal("sec_box", (string?)decisao["actions"]![0]!["action"]);
        Assert.Equal("ACESSO AUTORIZADO", (string?)decisao["message"]);
        Assert.Equal(DBNull.Value, areaAntes);
        Assert.Equal(901L, amb.Valor("SELECT id_AreaAtual FROM TB_PESSOA WHERE PIN = '1001'"));
        Assert.Equal("1001|1|901|20300107|1000|2", amb.Valor("SELECT PIN || '|' || id_Cartao || '|' || id_Area || '|' || dt_Acesso || '|' || hr_Acesso || '|' || id_Mensagem FROM TB_LOGACESSO"));
    }

    [Fact]
    public async Task Passagem_automatica_vale_na_hora_e_da_baixa_no_cartao_de_visitante()
    {
        await using var amb = await Ambiente.IniciarAsync();
        amb.Area();
        amb.Pessoa("3003", tipoCartao: 3);
        amb.Terminal("127.0.0.1", secBox: true, passagemAuto: true, baixaVisitante: true);

        var decisao = await Identificar(amb, "3003", Segunda10h);

        Assert.Equal(7, (int)decisao["event"]!);
        Assert.Equal(901L, amb.Valor("SELECT id_AreaAtual FROM TB_PESSOA WHERE PIN = '3003'"));
        Assert.Equal(0L, amb.Valor("SELECT ind_Ativo FROM TB_CARTAO WHERE dsc_Interno = '13003'"));
        Assert.Equal(DBNull.Value, amb.Valor("SELECT PIN FROM TB_CARTAO WHERE dsc_Interno = '13003'"));
    }

    /// <summary>Each refusal, checked in the order card, area, re-entry, day, hour.</summary>
    [Theory]
    [InlineData("desconhecido", 3, "CARTÃO DESCONHECIDO", null)]
    [InlineData("desabilitado", 6, "CARTÃO DESABILITADO", 6L)]
    [InlineData("expirado", 6, "CARTÃO EXPIRADO", 5L)]
    [InlineData("fora da area", 6, "ENTRADA NEGADA", 14L)]
    [InlineData("reentrada", 6, "REENTRADA NEGADA", 9L)]
    [InlineData("domingo", 6, "HORÁRIO INVÁLIDO", 20L)]
    [InlineData("fora do horario", 6, "HORÁRIO DE ENTRADA ILEGAL", 11L)]
    public async Task Acesso_negado(string caso, int evento, string mensagem, long? codigoNoLog)
    {
        await using var amb = await Ambiente.IniciarAsync();
        amb.Area(antiDuplaEntrada: caso == "reentrada" ? 1 : 0, dias: "0111110", inicio: "0800", fim: "1800");
        amb.Pessoa("1001",
            cartaoAtivo: caso == "desabilitado" ? 0 : 1,
            validade: caso == "expirado" ? "20291231" : "20991231",
            naArea: caso != "fora da area",
            areaAtual: caso == "reentrada" ? 901 : null);
        amb.Terminal("127.0.0.1", secBox: false);
        var hora = caso switch { "domingo" => Segunda10h.AddDays(-1), "fora do horario" => Segunda10h.AddHours(9), _ => Segunda10h };

        var decisao = await Identificar(amb, caso == "desconhecido" ? "9999" : "1001", hora);

        Assert.Equal(evento, (int)decisao["event"]!);
        Assert.Equal(mensagem, (string?)decisao["message"]);
        Assert.Empty(decisao["actions"]!.AsArray());
        Assert.Equal(caso == "reentrada" ? 901L : DBNull.Value, amb.Valor("SELECT id_AreaAtual FROM TB_PESSOA WHERE PIN = '1001'"));
        // An unknown card has no id_Cartao, which TB_LOGACESSO requires, so it leaves no row.
        Assert.Equal(codigoNoLog, (long?)amb.Valor("SELECT id_Mensagem FROM TB_LOGACESSO"));
    }
}
