using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.Socket;
using PeldeTor.Infra.Settings;
using PeldeTor.Servidor.Jobs.Cartoes;
using PeldeTor.Servidor.Jobs.EquipamentosFaciais.MonitorarEquipamentosFaciais;

namespace PeldeTor.Servidor.Tests;

public class ServidorTests
{
    [Fact]
    public async Task CartoesExpirados_baixa_os_cartoes_vencidos_e_tira_o_portador_do_terminal()
    {
        await using var ambiente = new Ambiente();
        ambiente.CriarTerminal();
        ambiente.CriarPessoa("1001", "Vencido", "305419896", DateTime.Today.AddDays(-1).ToString("yyyyMMdd"));
        ambiente.CriarPessoa("1002", "Vence hoje", "305419897", DateTime.Today.ToString("yyyyMMdd"));
        await ambiente.LigarTerminalAsync();
        lock (ambiente.Terminal.Lock)
        {
            ambiente.Terminal.Users.Add(new() { Id = "1001", Name = "Vencido" });
            ambiente.Terminal.Users.Add(new() { Id = "1002", Name = "Vence hoje" });
        }

        await ambiente.ExecutarAsync<CartoesExpiradosJob>();

        Assert.Equal("- 0 20371231", ambiente.Valor("SELECT ifnull(PIN, '-') || ' ' || ind_Ativo || ' ' || dt_Validade FROM TB_CARTAO WHERE dsc_Interno = '305419896'"));
        Assert.Equal($"1002 1 {DateTime.Today:yyyyMMdd}", ambiente.Valor("SELECT PIN || ' ' || ind_Ativo || ' ' || dt_Validade FROM TB_CARTAO WHERE dsc_Interno = '305419897'"));
        Assert.Equal(["1002"], ambiente.Terminal.Users.Select(u => u.Id));
    }

    [Fact]
    public async Task MonitorarEquipamentosFaciais_a_API_ve_o_terminal_cair_e_voltar_e_ele_recebe_o_que_ficou_pendente()
    {
        await using var ambiente = new Ambiente();
        ambiente.CriarTerminal();
        ambiente.CriarPessoa("1001", "Fulano", "305419896", "20991231");
        ambiente.IniciarApi();
        await ambiente.LigarTerminalAsync();

        await ambiente.ExecutarAsync<MonitorarEquipamentosFaciaisJob>();
        var equipamento = await EquipamentoNaApiAsync(ambiente);
        Assert.True(equipamento.ind_Online);
        Assert.Equal(0, equipamento.dsc_TotalPessoas);

        // Off: the port takes the connection and nothing answers. While it is off, a person is
        // queued for it, as FacialService queues what it cannot send.
        await ambiente.DesligarTerminalAsync();
        var mudo = new TcpListener(IPAddress.Loopback, ambiente.PortaTerminal);
        mudo.Start();
        try
        {
            await ambiente.ExecutarAsync<MonitorarEquipamentosFaciaisJob>();
        }
        finally
        {
            mudo.Stop();
        }
        Assert.False((await EquipamentoNaApiAsync(ambiente)).ind_Online);
        Assert.NotNull(ambiente.Valor("SELECT dsc_DataHoraOffline FROM TB_EQUIPAMENTOFACIAL"));
        ambiente.Sql("INSERT INTO TB_PENDENCIASFACIAL (id_Facial, PIN, dsc_PessoaNome, dsc_CartaoNumInterno, dsc_operacao) VALUES (1, '1001', 'Fulano', '305419896', @p0)",
            TipoOperacaoFacialEnum.Insert.ToString());

        await ambiente.LigarTerminalAsync();
        await ambiente.ExecutarAsync<MonitorarEquipamentosFaciaisJob>();

        equipamento = await EquipamentoNaApiAsync(ambiente);
        Assert.True(equipamento.ind_Online);
        Assert.Equal(1, equipamento.dsc_TotalPessoas);
        Assert.Equal(["1001"], ambiente.Terminal.Users.Select(u => u.Id));
        Assert.Equal(0L, ambiente.Valor("SELECT count(*) FROM TB_PENDENCIASFACIAL"));
        Assert.Equal(1L, ambiente.Valor("SELECT count(*) FROM TB_EQUIPAMENTOFACIAL WHERE dsc_DataHoraOnline >= dsc_DataHoraOffline"));
    }

    [Fact]
    public async Task Configuracoes_enviadas_pela_API_na_porta_5004_vao_para_o_appsettings_do_Servidor()
    {
        await using var ambiente = new Ambiente();
        // Behind the licence gate, where QuartzConfiguration leaves the Worker with a licence.
        Worker._licensed = true;
        var worker = ActivatorUtilities.CreateInstance<Worker>(ambiente.Servicos);
        await worker.StartAsync(CancellationToken.None);
        try
        {
            // The message the API sends when its settings are saved (AppSettingsService.AtualizarAppSettingsAPI).
            var mensagem = new MensagemSocket
            {
                tipoMensagem = MensagemSocketEnum.AtualizarAppSettings,
                Mensagem = new APISettings { timeoutFacial = 7, senhaForte = true, fotoLarguraPixels = 300, urlTVisit = "http://127.0.0.1:1/" }
            };
            var socketService = ambiente.Servicos.GetRequiredService<ISocketService>();
            var arquivo = Path.Combine(ambiente.Pasta, "appsettings.json");
            JObject configuracao = JObject.Parse(File.ReadAllText(arquivo));
            for (var tentativa = 0; tentativa < 50 && (int)configuracao["API"]!["timeoutFacial"]! != 7; tentativa++)
            {
                await Task.Delay(100);
                try { await socketService.EnviarDadosAsync("127.0.0.1", 5004, mensagem); } catch (SocketException) { }
                await Task.Delay(100);
                configuracao = JObject.Parse(File.ReadAllText(arquivo));
            }

            Assert.Equal(7, (int)configuracao["API"]!["timeoutFacial"]!);
            Assert.True((bool)configuracao["API"]!["senhaForte"]!);
            Assert.Equal(300, (int)configuracao["API"]!["fotoLarguraPixels"]!);
            Assert.Equal("http://127.0.0.1:1/", (string?)configuracao["API"]!["urlTVisit"]);
            Assert.Equal("http://127.0.0.1:16000/", (string?)configuracao["API"]!["Endereco"]);
            Assert.Equal("0 0 0 * * ?", (string?)configuracao["Quartz"]!["CartoesExpirados"]);
        }
        finally
        {
            await worker.StopAsync(CancellationToken.None);
            // The Worker's statics as a host without it leaves them.
            Worker._licensed = false;
            Worker._cancellationToken = default;
        }
    }

    [Fact]
    public async Task Sem_licenca_o_Servidor_para_com_a_mensagem()
    {
        await using var ambiente = new Ambiente();
        var inicio = new ProcessStartInfo("dotnet")
        {
            WorkingDirectory = ambiente.Pasta,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        inicio.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "PeldeTor.Servidor.dll"));
        inicio.ArgumentList.Add($"--ConnectionStrings:Sqlite=Data Source={ambiente.Banco}");
        // The README's start: the cmd.exe stand-in on PATH, so Program's cmd.exe /C gerarCertificado.bat runs.
        inicio.Environment["PATH"] = Path.GetDirectoryName(Ambiente.Raiz("stubs/cmd", "cmd.exe")) + ":" + Environment.GetEnvironmentVariable("PATH");

        using var processo = Process.Start(inicio)!;
        var saida = processo.StandardOutput.ReadToEndAsync();
        var erros = processo.StandardError.ReadToEndAsync();
        try
        {
            await processo.WaitForExitAsync(new CancellationTokenSource(TimeSpan.FromSeconds(60)).Token);
        }
        finally
        {
            if (!processo.HasExited) processo.Kill(true);
        }

        Assert.Contains("O T-Connect não está licenciado", await saida + await erros);
    }

    static async Task<EquipamentoFacial> EquipamentoNaApiAsync(Ambiente ambiente)
    {
        using var escopo = ambiente.ServicosApi.CreateScope();
        return (await escopo.ServiceProvider.GetRequiredService<IEquipamentoFacialRepository>().GetAllAsync(CancellationToken.None)).Single();
    }
}
