using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using Hardwareless.Application.Interfaces;
using Hardwareless.Application.Messages.Requests;
using Hardwareless.Application.Messages.Responses;
using Hardwareless.Domain.Interfaces;
using Hardwareless.Infra.Settings;
using Microsoft.Extensions.Options;

namespace Hardwareless.Application.Services;

/// <summary>
/// Typed HttpClient for the object calls of the ControlID terminals. Each call makes sure the
/// terminal has a valid session (ILoginService keeps it on the entity) and posts to
/// http://{Ip}/{endpoint}?session=S. Calls that return a list answer one entry for the terminal
/// they were given; only BuscarObjetoAsync without an id goes to every enabled terminal.
/// </summary>
public class HttpService : IHttpService
{
    private readonly HttpClient _client;
    private readonly ILoginService _loginService;
    private readonly IHardwarelessRepository _repository;
    private readonly IFileLoggerService _logger;
    private readonly ControlIdApiSettings _settings;

    private static readonly JsonSerializerOptions _jsonCaseInsensitive = new()
    {
        PropertyNameCaseInsensitive = true
    };

    public HttpService(
        HttpClient client,
        ILoginService loginService,
        IHardwarelessRepository repository,
        IFileLoggerService logger,
        IOptions<ControlIdApiSettings> settings)
    {
        _client = client;
        _loginService = loginService;
        _repository = repository;
        _logger = logger;
        _settings = settings.Value;
    }

    public async Task<List<T>> CriarObjetoAsync<T>(object body, Domain.Entities.Hardwareless equipamento, string nomeObjeto)
    {
        var resposta = await PostarAsync(equipamento, "create_objects.fcgi", Json(body), nomeObjeto);

        return resposta.Success
            ? [JsonSerializer.Deserialize<T>(resposta.Message, _jsonCaseInsensitive)!]
            : [];
    }

    /// <summary>
    /// Without an id the search goes to every enabled terminal, in the order of
    /// GetAllHabilitadosAsync, and a terminal that fails gets a null entry at its position.
    /// </summary>
    public async Task<List<T>> BuscarObjetoAsync<T>(object body, int? equipamentoId = null)
    {
        var equipamentos = equipamentoId.HasValue
            ? [await _repository.GetByIdAsync(equipamentoId.Value) ?? throw new Exception($"Hardwareless com ID {equipamentoId} não encontrado.")]
            : await _repository.GetAllHabilitadosAsync();

        var respostas = new T[equipamentos.Count];
        var semaphore = new SemaphoreSlim(_settings.MaxEnvioSimutaneoHardwares);

        await Task.WhenAll(equipamentos.Select(async (equipamento, i) =>
        {
            await semaphore.WaitAsync();
            try
            {
                var resposta = await PostarAsync(equipamento, "load_objects.fcgi", Json(body), "BUSCAR OBJETO");
                if (resposta.Success)
                {
                    respostas[i] = JsonSerializer.Deserialize<T>(resposta.Message, _jsonCaseInsensitive)!;
                }
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("BUSCAR OBJETO", $"Falha ao buscar objetos no equipamento {equipamento.Ip}: {ex.Message}", ex, equipamento.Ip);
            }
            finally
            {
                semaphore.Release();
            }
        }));

        return [.. respostas];
    }

    public async Task<List<GenericResponse>> AlterarObjetoAsync(object body, Domain.Entities.Hardwareless equipamento)
    {
        return [await PostarAsync(equipamento, "modify_objects.fcgi", Json(body), "ALTERAR OBJETO")];
    }

    /// <summary>
    /// A body without "where" empties the whole object table on the terminal.
    /// </summary>
    public async Task<List<GenericResponse>> DeletarObjetoAsync(object body, Domain.Entities.Hardwareless equipamento)
    {
        return [await PostarAsync(equipamento, "destroy_objects.fcgi", Json(body), "DELETAR OBJETO")];
    }

    public async Task<GenericResponse> EnviarFotoUsuarioAsync(long userId, byte[] imageBytes, Domain.Entities.Hardwareless equipamento)
    {
        var foto = new AdicionarFotoRequest
        {
            values = [new FotoValues { user_id = userId, image = Convert.ToBase64String(imageBytes) }]
        };

        return await PostarAsync(equipamento, "create_objects.fcgi", Json(foto), "FOTO");
    }

    /// <summary>
    /// Returns "Foto validada com sucesso" when the terminal accepts the photo, otherwise the
    /// reasons it gave; never null, because the caller looks for that text.
    /// </summary>
    public async Task<string?> VerificarQualidadeFotoUsuarioAsync(long userId, byte[] imageBytes, Domain.Entities.Hardwareless equipamento)
    {
        var content = new ByteArrayContent(imageBytes);
        content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

        var resposta = await PostarAsync(equipamento, "user_test_image.fcgi", content, "FOTO");
        if (!resposta.Success)
        {
            return $"Falha ao validar foto: {resposta.Message}";
        }

        var teste = JsonSerializer.Deserialize<FaceTestResponse>(resposta.Message, _jsonCaseInsensitive);
        if (teste?.Success == true)
        {
            return "Foto validada com sucesso";
        }

        return "Foto reprovada: " + string.Join("; ", teste?.Errors?.Select(e => $"{e.Code} - {e.Message}") ?? []);
    }

    public async Task<List<GenericResponse>> EnviarCartaoUsuarioAsync(long userId, long cartao, Domain.Entities.Hardwareless equipamento)
    {
        var body = new { @object = "cards", values = new[] { new { user_id = userId, value = cartao } } };
        return [await PostarAsync(equipamento, "create_objects.fcgi", Json(body), "CARTAO")];
    }

    public async Task<List<GenericResponse>> EnviarQrCodeUsuarioAsync(long userId, long cartao, Domain.Entities.Hardwareless equipamento)
    {
        var body = new { @object = "qrcodes", values = new[] { new { user_id = userId, value = cartao.ToString() } } };
        return [await PostarAsync(equipamento, "create_objects.fcgi", Json(body), "QRCODE")];
    }

    /// <summary>
    /// Sets the terminal clock to this server's local time.
    /// </summary>
    public async Task<List<GenericResponse>> AtualizarDataHoraAsync(Domain.Entities.Hardwareless equipamento)
    {
        var agora = DateTime.Now;
        var body = new { day = agora.Day, month = agora.Month, year = agora.Year, hour = agora.Hour, minute = agora.Minute, second = agora.Second };
        return [await PostarAsync(equipamento, "set_system_time.fcgi", Json(body), "DATA HORA")];
    }

    /// <summary>
    /// Sends logo.png from the program folder as the terminal logo; without that file the terminal
    /// keeps its logo and the list comes back empty.
    /// </summary>
    public async Task<List<GenericResponse>> AtualizarLogo(Domain.Entities.Hardwareless equipamento)
    {
        var arquivo = Path.Combine(AppContext.BaseDirectory, "logo.png");
        if (!File.Exists(arquivo))
        {
            await _logger.LogAsync("LOGO", $"Arquivo {arquivo} não encontrado; logo do equipamento mantido.", equipamento.Ip);
            return [];
        }

        var content = new ByteArrayContent(await File.ReadAllBytesAsync(arquivo));
        content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
        return [await PostarAsync(equipamento, "logo_change.fcgi", content, "LOGO")];
    }

    /// <summary>
    /// Registers this server (IpServer:PortaServer) as a device on the terminal, replacing an
    /// earlier registration of the same address, and points the terminal's online client at it.
    /// </summary>
    public async Task AtivarModoOnline(Domain.Entities.Hardwareless equipamento)
    {
        var enderecoServidor = $"{equipamento.IpServer}:{equipamento.PortaServer}";

        await PostarAsync(equipamento, "destroy_objects.fcgi",
            Json(new { @object = "devices", where = new { devices = new { ip = enderecoServidor } } }), "MODO ONLINE");

        var servidor = new CriarObjetoDeviceResquest
        {
            @object = "devices",
            values = [new DeviceValue { name = "Manager Hardwareless", ip = enderecoServidor, public_key = "" }]
        };

        var resposta = await PostarAsync(equipamento, "create_objects.fcgi", Json(servidor), "MODO ONLINE");
        var ids = resposta.Success ? JsonSerializer.Deserialize<DeviceIdsResponse>(resposta.Message, _jsonCaseInsensitive)?.ids : null;
        if (ids == null || ids.Length == 0)
        {
            throw new HttpRequestException($"O equipamento {equipamento.Ip} não registrou o servidor: {resposta.Message}");
        }

        await ConfigurarAsync(equipamento, new
        {
            general = new { online = "1" },
            online_client = new { server_id = ids[0].ToString() }
        }, "MODO ONLINE");
    }

    /// <summary>
    /// Back to standalone: the terminal decides alone and the server registration is removed.
    /// </summary>
    public async Task DesativarModoOnline(Domain.Entities.Hardwareless equipamento)
    {
        await ConfigurarAsync(equipamento, new { general = new { online = "0" } }, "MODO ONLINE");

        await PostarAsync(equipamento, "destroy_objects.fcgi",
            Json(new { @object = "devices", where = new { devices = new { ip = $"{equipamento.IpServer}:{equipamento.PortaServer}" } } }), "MODO ONLINE");
    }

    /// <summary>
    /// Pro mode: the terminal identifies the person itself and asks the server for the decision.
    /// </summary>
    public async Task ConfigurarModoOnline(Domain.Entities.Hardwareless equipamento)
    {
        await ConfigurarAsync(equipamento, new { general = new { local_identification = "1" } }, "MODO ONLINE");
    }

    public async Task ConfigurarReleSecBox(Domain.Entities.Hardwareless equipamento)
    {
        await ConfigurarAsync(equipamento, new
        {
            sec_box = new { enabled = equipamento.SecBox ? "1" : "0", relay_timeout = equipamento.TempoRele.ToString() }
        }, "MODO ONLINE");
    }

    public async Task ConfigurarReleInterno(Domain.Entities.Hardwareless equipamento, bool ativar)
    {
        await ConfigurarAsync(equipamento, new
        {
            general = new { relay1_enabled = ativar ? "1" : "0", relay1_timeout = equipamento.TempoRele.ToString() }
        }, "MODO ONLINE");
    }

    /// <summary>
    /// The terminal posts its notifications (SecBox door sensor) to
    /// http://IpServer:PortaServer/api/notifications/...
    /// </summary>
    public async Task ConfigurarMonitor(Domain.Entities.Hardwareless equipamento)
    {
        await ConfigurarAsync(equipamento, new
        {
            monitor = new { hostname = equipamento.IpServer, port = equipamento.PortaServer.ToString(), path = "api/notifications" }
        }, "MODO ONLINE");
    }

    public async Task DeletarFotosAsync(Domain.Entities.Hardwareless equipamento)
    {
        var resposta = await PostarAsync(equipamento, "destroy_objects.fcgi", Json(new { @object = "user_images" }), "FOTO");
        if (!resposta.Success)
        {
            throw new HttpRequestException($"Falha ao remover as fotos do equipamento {equipamento.Ip}: {resposta.Message}");
        }
    }

    private async Task ConfigurarAsync(Domain.Entities.Hardwareless equipamento, object configuracao, string categoria)
    {
        var resposta = await PostarAsync(equipamento, "set_configuration.fcgi", Json(configuracao), categoria);
        if (!resposta.Success)
        {
            throw new HttpRequestException($"O equipamento {equipamento.Ip} recusou a configuração: {resposta.Message}");
        }
    }

    /// <summary>
    /// Reuses the session on the entity while the terminal still accepts it, otherwise logs in
    /// again. An unreachable terminal ends in HttpRequestException, which the callers treat as a
    /// network failure.
    /// </summary>
    private async Task GarantirSessaoAsync(Domain.Entities.Hardwareless equipamento)
    {
        if (!string.IsNullOrEmpty(equipamento.Sessao) && await _loginService.ChecarSessaoAsync(equipamento))
        {
            return;
        }

        if (!await _loginService.LoginAsync(equipamento))
        {
            throw new HttpRequestException($"Não foi possível conectar ao equipamento {equipamento.Ip}.");
        }
    }

    /// <summary>
    /// Success follows the HTTP status; Message holds the reply body (or the status when the body
    /// is empty).
    /// </summary>
    private async Task<GenericResponse> PostarAsync(Domain.Entities.Hardwareless equipamento, string endpoint, HttpContent content, string categoria)
    {
        await GarantirSessaoAsync(equipamento);

        using var response = await _client.PostAsync($"http://{equipamento.Ip}/{endpoint}?session={equipamento.Sessao}", content);
        var retorno = await response.Content.ReadAsStringAsync();

        if (!response.IsSuccessStatusCode)
        {
            await _logger.LogErroAsync(categoria, $"Falha em {endpoint} no equipamento {equipamento.Ip}: {(int)response.StatusCode} {retorno}", equipamentoIp: equipamento.Ip);
            return new GenericResponse { Success = false, Message = string.IsNullOrEmpty(retorno) ? response.StatusCode.ToString() : retorno };
        }

        await _logger.LogDebugAsync(categoria, endpoint, retorno, equipamento.Ip);
        return new GenericResponse { Success = true, Message = retorno };
    }

    private static StringContent Json(object body) => new(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
}
