using System.Collections.Concurrent;
using Hardwareless.Application.DTOs;
using Hardwareless.Application.Interfaces;
using Hardwareless.Domain.Entities;
using Hardwareless.Domain.Enums;
using Hardwareless.Domain.Interfaces;
using Hardwareless.Infra.Settings;
using Microsoft.Extensions.Options;

namespace Hardwareless.Application.Services;

/// <summary>
/// Access decision for terminals in online mode: the terminal identifies the person and asks here
/// whether to open. Card, area, re-entry and time window are checked in that order and the first
/// refusal wins. A granted passage is confirmed at once when the portal has PassagemAuto or the
/// terminal has no SecBox; otherwise it waits for the SecBox to report the door open. Refusals and
/// confirmed passages are logged through ILogAcessoService.
/// </summary>
public class ModoOnlineService : IModoOnlineService
{
    /// <summary>
    /// Granted passages waiting for the SecBox, one per terminal IP. Static because the service is
    /// scoped and the notification arrives in another request; a new grant at the same terminal
    /// replaces the one that was never passed.
    /// </summary>
    private static readonly ConcurrentDictionary<string, TentativaAcesso> _tentativas = new();

    private readonly IHardwarelessRepository _hardwarelessRepository;
    private readonly IHardwarelessLinkPortalAmbienteRepository _portalAmbienteRepository;
    private readonly IIdentificadorRepository _identificadorRepository;
    private readonly IPessoaRepository _pessoaRepository;
    private readonly IAmbienteRepository _ambienteRepository;
    private readonly IFaixaHorariaRepository _faixaHorariaRepository;
    private readonly ILogAcessoService _logAcessoService;
    private readonly IFileLoggerService _logger;
    private readonly string sistema;

    public ModoOnlineService(
        IHardwarelessRepository hardwarelessRepository,
        IHardwarelessLinkPortalAmbienteRepository portalAmbienteRepository,
        IIdentificadorRepository identificadorRepository,
        IPessoaRepository pessoaRepository,
        IAmbienteRepository ambienteRepository,
        IFaixaHorariaRepository faixaHorariaRepository,
        ILogAcessoService logAcessoService,
        IFileLoggerService logger,
        IOptions<ControlIdApiSettings> settings)
    {
        _hardwarelessRepository = hardwarelessRepository;
        _portalAmbienteRepository = portalAmbienteRepository;
        _identificadorRepository = identificadorRepository;
        _pessoaRepository = pessoaRepository;
        _ambienteRepository = ambienteRepository;
        _faixaHorariaRepository = faixaHorariaRepository;
        _logAcessoService = logAcessoService;
        _logger = logger;
        sistema = settings.Value.Sistema;
    }

    public async Task<object> ValidarAcesso(EventoNovoUsuarioIdenficado data, string ipOrigem)
    {
        // The terminal sends its clock as Unix seconds; as in the SecBox notification it is read
        // as the local wall-clock time.
        var agora = data.time > 0 ? DateTimeOffset.FromUnixTimeSeconds(data.time).DateTime : DateTime.Now;

        var acesso = new LogAcesso
        {
            PIN = data.registration,
            LacData = agora.ToString("yyyyMMdd"),
            LacHora = agora.ToString("HHmmss"),
            LacTimestamp = data.time,
            Nome = data.user_name
        };

        var (restricao, equipamento, portal) = await ValidarRegrasAsync(data, ipOrigem, agora, acesso);
        acesso.ResNumero = restricao;
        acesso.Mensagem = Util.RetornarMensagemAcesso(restricao, sistema);

        await _logger.LogAsync("ACESSO", $"PIN {acesso.PIN} no equipamento {ipOrigem}, portal {data.portal_id}: {acesso.Mensagem}", ipOrigem);

        if (restricao != Codigo(CodigoRetricaoTConnectEnum.ACESSO_AUTORIZADO, CodigoRetricaoSOLSARENEnum.AcessoAutorizado))
        {
            await _logAcessoService.GravarLogAccesso(acesso, sistema);

            var evento = restricao == Codigo(CodigoRetricaoTConnectEnum.CARTAO_DESCONHECIDO, CodigoRetricaoSOLSARENEnum.CartaoDesconhecido)
                ? EventoEnum.NaoIdentificado
                : EventoEnum.AcessoNegado;

            return Resposta(data, evento, acesso.Mensagem, []);
        }

        var acoes = equipamento!.SecBox
            ? new object[] { new { action = "sec_box", parameters = "id=65793,reason=1" } }
            : new object[] { new { action = "door", parameters = "door=1" } };

        if (portal!.PassagemAuto || !equipamento.SecBox)
        {
            acesso.ResNumero = Codigo(CodigoRetricaoTConnectEnum.ACESSO_REALIZADO, CodigoRetricaoSOLSARENEnum.AcessoRealizado);
            await ConfirmarPassagem(acesso);
        }
        else
        {
            _tentativas[ipOrigem] = new TentativaAcesso { Ip = ipOrigem, Acesso = acesso };
        }

        return Resposta(data, EventoEnum.AcessoConcedido, Util.RetornarMensagemAcesso(restricao, sistema), acoes);
    }

    /// <summary>
    /// Records the passage: the person's current area becomes the portal's area, a visitor or
    /// provisional card is written off where the portal asks for it, then the access is logged.
    /// The caller sets date, time and ResNumero.
    /// </summary>
    public async Task ConfirmarPassagem(LogAcesso acesso)
    {
        acesso.AcessoRealizado = true;
        acesso.Mensagem = Util.RetornarMensagemAcesso(acesso.ResNumero ?? 0, sistema);

        if (acesso.AmbNumero.HasValue)
        {
            await _pessoaRepository.AtualizarAmbientePessoaAsync(acesso.PIN!, acesso.AmbNumero.Value);
        }

        if (acesso.DarBaixa)
        {
            await _identificadorRepository.DarBaixaAsync(acesso.IdeNumInterno!);
        }

        await _logAcessoService.GravarLogAccesso(acesso, sistema);
    }

    public bool ConfirmarPassagemSensor(string ip, out LogAcesso? acesso)
    {
        if (_tentativas.TryRemove(ip, out var tentativa))
        {
            tentativa.Confirmado = true;
            acesso = tentativa.Acesso;
            return true;
        }

        acesso = null;
        return false;
    }

    /// <summary>
    /// Returns the restriction code (ACESSO_AUTORIZADO when every rule passes) and fills the log
    /// with what was found. The person is identified by the registration the terminal holds (the
    /// PIN), else by the card or QR code value read.
    /// </summary>
    private async Task<(short restricao, Domain.Entities.Hardwareless? equipamento, HardwarelessLinkPortalAmbiente? portal)> ValidarRegrasAsync(
        EventoNovoUsuarioIdenficado data, string ipOrigem, DateTime agora, LogAcesso acesso)
    {
        var equipamento = await _hardwarelessRepository.GetByIpAsync(ipOrigem);
        var portal = equipamento == null
            ? null
            : (await _portalAmbienteRepository.GetByHardwarelessIdAsync(equipamento.Id)).FirstOrDefault(p => p.PortalId.ToString() == data.portal_id);
        var ambiente = portal == null ? null : await _ambienteRepository.GetByAmbNumeroAsync(portal.AmbNumero);

        acesso.EquipamentoFacial = equipamento?.Descricao;
        acesso.AmbNumero = portal?.AmbNumero;
        acesso.Area = ambiente?.AmbDescricao ?? string.Empty;

        Identificador? cartao = null;
        if (!string.IsNullOrEmpty(data.registration))
            cartao = await _identificadorRepository.GetByPINAsync(data.registration);
        else if (!string.IsNullOrEmpty(data.card_value) && data.card_value != "0")
            cartao = await _identificadorRepository.GetByNumInternoAsync(data.card_value);
        else if (!string.IsNullOrEmpty(data.qrcode_value))
            cartao = await _identificadorRepository.GetByNumInternoAsync(data.qrcode_value);

        if (cartao == null || string.IsNullOrEmpty(cartao.PIN))
            return (Codigo(CodigoRetricaoTConnectEnum.CARTAO_DESCONHECIDO, CodigoRetricaoSOLSARENEnum.CartaoDesconhecido), equipamento, null);

        var pin = cartao.PIN;
        acesso.PIN = pin;
        acesso.IdeNumInterno = cartao.IdeNumInterno;

        if (cartao.IdeHabilitado != 1)
            return (Codigo(CodigoRetricaoTConnectEnum.CARTAO_DESABILITADO, CodigoRetricaoSOLSARENEnum.CartaoDesabilitado), equipamento, null);

        if (!string.IsNullOrEmpty(cartao.IdeValidade) && string.CompareOrdinal(cartao.IdeValidade, agora.ToString("yyyyMMdd")) < 0)
            return (Codigo(CodigoRetricaoTConnectEnum.CARTAO_EXPIRADO, CodigoRetricaoSOLSARENEnum.CartaoExpirado), equipamento, null);

        // Only the time windows of an area the person is linked to come back, so none means the
        // area is not allowed.
        var faixas = ambiente == null ? null : await _faixaHorariaRepository.GetByPinAndAmbNumeroAsync(pin, portal!.AmbNumero);
        if (faixas == null || faixas.Count == 0)
            return (Codigo(CodigoRetricaoTConnectEnum.ENTRADA_NEGADA, CodigoRetricaoSOLSARENEnum.EntradaNegada), equipamento, portal);

        // Anti double entry may be set on the area or on the person: with either, a person already
        // in this area may not enter it again.
        var pessoa = await _pessoaRepository.GetByPinAsync(pin);
        if ((ambiente!.AmbAntiDuplaEntrada == 1 || pessoa?.pesAntiDuplaEntrada == 1) && pessoa?.ambNumero == portal!.AmbNumero)
            return (Codigo(CodigoRetricaoTConnectEnum.REENTRADA_NEGADA, CodigoRetricaoSOLSARENEnum.ReentradaNegada), equipamento, portal);

        var faixasDoDia = faixas.Where(f => DiaPermitido(f, agora.DayOfWeek)).ToList();
        if (faixasDoDia.Count == 0)
            return (Codigo(CodigoRetricaoTConnectEnum.HORARIO_INVALIDO, CodigoRetricaoSOLSARENEnum.HorarioInvalido), equipamento, portal);

        var hora = agora.ToString("HHmm");
        if (!faixasDoDia.Any(f => string.CompareOrdinal(Hora(f.fxhEntInicial, "0000"), hora) <= 0 && string.CompareOrdinal(hora, Hora(f.fxhEntFinal, "2359")) <= 0))
            return (Codigo(CodigoRetricaoTConnectEnum.HORARIO_ENTRADA_ILEGAL, CodigoRetricaoSOLSARENEnum.HorarioEntradaIlegal), equipamento, portal);

        // Card types of TB_CARTAO: 2 provisional, 3 visitor.
        acesso.DarBaixa = (portal!.BaixaVisitante && cartao.IdeCategoria == 3) || (portal.BaixaProvisorio && cartao.IdeCategoria == 2);

        return (Codigo(CodigoRetricaoTConnectEnum.ACESSO_AUTORIZADO, CodigoRetricaoSOLSARENEnum.AcessoAutorizado), equipamento, portal);
    }

    private short Codigo(CodigoRetricaoTConnectEnum tconnect, CodigoRetricaoSOLSARENEnum solsaren)
        => sistema == "TCONNECT" ? (short)tconnect : (short)solsaren;

    private static bool DiaPermitido(FaixaHoraria faixa, DayOfWeek dia) => dia switch
    {
        DayOfWeek.Sunday => faixa.fxhDom != 0,
        DayOfWeek.Monday => faixa.fxhSeg != 0,
        DayOfWeek.Tuesday => faixa.fxhTer != 0,
        DayOfWeek.Wednesday => faixa.fxhQua != 0,
        DayOfWeek.Thursday => faixa.fxhQui != 0,
        DayOfWeek.Friday => faixa.fxhSex != 0,
        _ => faixa.fxhSab != 0
    };

    /// <summary>
    /// Window limits are "HHmm" (or "HH:mm"); an empty limit leaves that side of the day open.
    /// </summary>
    private static string Hora(string? valor, string padrao) => string.IsNullOrEmpty(valor) ? padrao : valor.Replace(":", "");

    /// <summary>
    /// Reply the terminal expects from new_user_identified: the event (7 granted, 6 denied, 3 not
    /// identified), the actions that open the door and the message for its display.
    /// </summary>
    private static object Resposta(EventoNovoUsuarioIdenficado data, EventoEnum evento, string mensagem, object[] acoes) => new
    {
        result = new
        {
            @event = (int)evento,
            user_id = long.TryParse(data.user_id, out var userId) ? userId : 0,
            user_name = data.user_name,
            portal_id = int.TryParse(data.portal_id, out var portalId) ? portalId : 0,
            actions = acoes,
            message = mensagem
        }
    };
}
