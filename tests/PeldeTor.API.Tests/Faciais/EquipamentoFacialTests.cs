using System.Net;

namespace PeldeTor.API.Tests;

/// <summary>
/// /EquipamentoFacial jobs against the terminal stand-in: what the API sends shows in its store.
/// </summary>
public class EquipamentoFacialTests
{
    static object Terminal(AmbienteFacial amb, int tipo, string descricao = "Portaria", int tempoRele = 3) => new
    {
        Descricao = descricao, Tipo = tipo, URL = "127.0.0.1", Ativo = 1, Porta = amb.Porta.ToString(), User = "admin",
        Senha = amb.Criptografar("admin"), PassagemAutomatica = 1, TempoRele = tempoRele, ServidorEventos = "127.0.0.1",
        Acessos = new[] { 1 }, Series = "DS-K1T671", ValidacaoOnline = 1
    };

    [Fact]
    public async Task Terminal_Dahua_e_configurado_ao_criar_e_alterar_e_segue_ate_a_exclusao()
    {
        await using var amb = await AmbienteFacial.IniciarAsync();
        amb.Cadastros();

        var (status, corpo) = await amb.Api.PostAsync("/EquipamentoFacial/Create", Terminal(amb, 3));
        Assert.Equal(HttpStatusCode.Created, status);
        var id = (int)corpo!["dados"]!["id"]!;
        var config = (await amb.Terminal())["config"]!;
        Assert.Equal("/Eventos/TratarEventosDahua?ip=127.0.0.1", (string)config["PictureHttpUpload.UploadServerList[0].Uploadpath"]!);
        Assert.Equal("/Eventos/KeepAliveDahua", (string)config["Intelbras_ModeCfg.KeepAlive.Path"]!);
        Assert.Equal("3", (string)config["AccessControl[0].UnlockHoldInterval"]!);

        (status, _) = await amb.Api.PostAsync("/EquipamentoFacial/AssociarArea", new { Facial = id, Area = 1 });
        Assert.Equal(HttpStatusCode.NoContent, status);
        (status, _) = await amb.Api.PutAsync($"/EquipamentoFacial/Update/{id}", Terminal(amb, 3, "Portaria 2", tempoRele: 5));
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("5", (string)(await amb.Terminal())["config"]!["AccessControl[0].UnlockHoldInterval"]!);

        (_, corpo) = await amb.Api.GetAsync("/EquipamentoFacial/GetAll");
        var terminal = corpo!["dados"]!.AsArray().Single()!;
        Assert.Equal("Portaria 2", (string)terminal["descricao"]!);
        Assert.Equal("Recepção", (string)terminal["area"]!["descricao"]!);
        Assert.Equal(1, (int)terminal["acessos"]![0]!["id"]!);

        (status, _) = await amb.Api.PostAsync("/EquipamentoFacial/DesassociarArea", new { Facial = id, Area = 1 });
        Assert.Equal(HttpStatusCode.NoContent, status);
        Assert.Equal("0", amb.Valor("SELECT count(*) FROM TB_AREAEQUIPAMENTOFACIAL"));
        (status, _) = await amb.Api.DeleteAsync($"/EquipamentoFacial/Delete/{id}");
        Assert.Equal(HttpStatusCode.NoContent, status);
        Assert.Equal("0", amb.Valor("SELECT count(*) FROM TB_EQUIPAMENTOFACIAL"));
    }

    [Fact]
    public async Task Terminal_de_tipo_sem_classe_e_recusado_como_tipo_invalido()
    {
        await using var amb = await AmbienteFacial.IniciarAsync();
        amb.Cadastros();

        var (status, corpo) = await amb.Api.PostAsync("/EquipamentoFacial/Create", Terminal(amb, 5));

        Assert.Equal(HttpStatusCode.BadRequest, status);
        Assert.Equal("O tipo de facial 5 é inválido.", (string)corpo!["mensagens"]![0]!["mensagem"]!);
        Assert.Equal("0", amb.Valor("SELECT count(*) FROM TB_EQUIPAMENTOFACIAL"));
    }

    [Fact]
    public async Task Terminal_Hikvision_criado_envia_os_eventos_a_API_e_valida_online()
    {
        await using var amb = await AmbienteFacial.IniciarAsync();
        amb.Cadastros();

        var (status, _) = await amb.Api.PostAsync("/EquipamentoFacial/Create", Terminal(amb, 2));

        Assert.Equal(HttpStatusCode.Created, status);
        var config = (await amb.Terminal())["config"]!;
        Assert.Equal("/Eventos/TratarEventosHikvision?ip=127.0.0.1", (string)config["httpHosts[1].url"]!);
        Assert.Equal("127.0.0.1", (string)config["httpHosts[1].ipAddress"]!);
        Assert.Equal("3", (string)config["Door/param/1.openDuration"]!);
        Assert.Equal("true", (string)config["AcsCfg.enable"]!);
    }

    [Fact]
    public async Task EnvioHorarios_grava_horarios_e_feriados_no_terminal()
    {
        await using var amb = await AmbienteFacial.IniciarAsync();
        amb.Cadastros(inicio: "0800", fim: "1730");
        var id = amb.Equipamento(3);

        var (status, _) = await amb.Api.PostAsync("/EquipamentoFacial/EnvioHorarios", new { equipamentos = new[] { id }, acessos = new[] { 1 } });

        Assert.Equal(HttpStatusCode.NoContent, status);
        var config = (await amb.Terminal())["config"]!;
        Assert.Equal("true", (string)config["AccessTimeSchedule[1].Enable"]!);
        Assert.Equal("1 08:00:00-17:30:00", (string)config["AccessTimeSchedule[1].TimeSchedule[1][0]"]!);
        Assert.Equal("Natal", (string)config["SpecialDayGroup[0].Days[0].SpecialDayName"]!);
        Assert.Equal("2024-12-25 00:00:00", (string)config["SpecialDayGroup[0].Days[0].StartTime"]!);
    }

    [Theory]
    [InlineData(3)]
    [InlineData(2)]
    public async Task Rele_abre_e_fecha_a_porta(int tipo)
    {
        await using var amb = await AmbienteFacial.IniciarAsync();
        amb.Cadastros();
        var id = amb.Equipamento(tipo);

        var (status, _) = await amb.Api.GetAsync($"/EquipamentoFacial/Rele?ID={id}&ligar=true");
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Equal("open", (string)(await amb.Terminal())["door"]!);

        await amb.Api.GetAsync($"/EquipamentoFacial/Rele?ID={id}&ligar=false");
        Assert.Equal("closed", (string)(await amb.Terminal())["door"]!);
    }

    [Theory]
    [InlineData(3)]
    [InlineData(2)]
    public async Task Rele_de_terminal_desligado_e_recusado(int tipo)
    {
        await using var amb = await AmbienteFacial.IniciarAsync(terminalLigado: false);
        amb.Cadastros();
        var id = amb.Equipamento(tipo);

        var (status, _) = await amb.Api.GetAsync($"/EquipamentoFacial/Rele?ID={id}&ligar=true");

        Assert.Equal(HttpStatusCode.BadRequest, status);
    }

    [Theory]
    [InlineData(3)]
    [InlineData(2)]
    public async Task ImportarPessoas_traz_ao_banco_as_pessoas_do_terminal_com_foto_e_cartao(int tipo)
    {
        await using var amb = await AmbienteFacial.IniciarAsync();
        amb.Cadastros();
        var id = amb.Equipamento(tipo);
        amb.PessoaNoTerminal("77", "Bia", hikvision: tipo == 2);

        var (status, _) = await amb.Api.PostAsync("/EquipamentoFacial/ImportarPessoas", new
        {
            id_Facial = id, id_Categoria = 1, id_Empresa = 1, id_Departamento = 1,
            id_Acessos = new[] { 1 }, id_Area = new[] { 1 }, atribuirCartao = true, id_TipoCartao = 1
        });

        Assert.Equal(HttpStatusCode.NoContent, status);
        Assert.Equal("Bia", amb.Valor("SELECT dsc_Nome FROM TB_PESSOA WHERE PIN = '77'"));
        Assert.Equal(Convert.ToHexString(AmbienteFacial.Jpeg), amb.Valor("SELECT hex(dsc_HashFoto) FROM TB_FOTO WHERE PIN = '77'"));
        Assert.Equal("0000000001", amb.Valor("SELECT dsc_Interno FROM TB_CARTAO WHERE PIN = '77'"));
        Assert.Equal("1", amb.Valor("SELECT count(*) FROM TB_AREAPESSOA WHERE PIN = '77' AND id_Area = 1"));
    }
}
