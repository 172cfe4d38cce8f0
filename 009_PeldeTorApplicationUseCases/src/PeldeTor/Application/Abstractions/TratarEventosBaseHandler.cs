using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Acessos.Commands.TratarAcessoDahua;
using PeldeTor.Application.Use_Cases.Acessos.Events.TratarEventos;
using PeldeTor.Domain.DomainMessages.Acesso;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.Acessos;
using PeldeTor.Domain.Models.EventoFacial;

namespace PeldeTor.Application.Abstractions;

/// <summary>
/// Classe de colaboração. Ela faz a validação de acesso dos eventos enviados pelos equipamentos
/// faciais e deve ser extendida pelo tratamento de eventos de cada fabricante.
/// O equipamento é identificado pelo IP de quem enviou o evento; a pessoa passa pelas validações
/// de pessoa, cartões, área, horário e reentrada, e a passagem ou a recusa é gravada no log de acesso.
/// </summary>
/// <typeparam name="TCommand">Mensagem recebida com o evento do equipamento</typeparam>
/// <typeparam name="TResponse">Resposta no formato do fabricante</typeparam>
public abstract class TratarEventosBaseHandler<TCommand, TResponse> : BaseHandler<TResponse>, ICommandHandler<TCommand, TResponse>
    where TCommand : IAccessValidation<TResponse>
    where TResponse : class
{
    protected readonly ILogAcessoRepository _logAcessoRepository;
    protected readonly ISessionService _sessionService;
    protected readonly IEquipamentoFacialRepository _equipamentoFacialRepository;
    protected readonly ILogger<TratarEventosDahuaCommandHandler> _logger;
    protected readonly IPessoasRepository _pessoasRepository;
    protected readonly ICacheService _cacheService;
    protected readonly IFeriadosRepository _feriadosRepository;
    protected readonly IAppSettingsService _appSettingsService;
    protected readonly IFacialService _facialService;
    protected readonly ILicenciamentoRepository _licenciamentoRepository;
    protected readonly ICartoesRepository _cartoesRepository;

    private EquipamentoFacial? _equipamentoFacial;
    private Cartao? _cartao;
    private PessoaEvento? _pessoaEvento;

    protected TratarEventosBaseHandler(ILogAcessoRepository logAcessoRepository, ISessionService sessionService, IEquipamentoFacialRepository equipamentoFacialRepository, ILogger<TratarEventosDahuaCommandHandler> logger, IPessoasRepository pessoasRepository, ICacheService cacheService, IFeriadosRepository feriadosRepository, IAppSettingsService appSettingsService, IFacialService facialService, ILicenciamentoRepository licenciamentoRepository, ICartoesRepository cartoesRepository)
    {
        _logAcessoRepository = logAcessoRepository;
        _sessionService = sessionService;
        _equipamentoFacialRepository = equipamentoFacialRepository;
        _logger = logger;
        _pessoasRepository = pessoasRepository;
        _cacheService = cacheService;
        _feriadosRepository = feriadosRepository;
        _appSettingsService = appSettingsService;
        _facialService = facialService;
        _licenciamentoRepository = licenciamentoRepository;
        _cartoesRepository = cartoesRepository;
    }

    /// <summary>
    /// Converte a decisão de acesso na resposta do fabricante
    /// </summary>
    protected abstract TResponse ToResponse(ValidacaoAcessoResponse validacaoBase);

    /// <summary>
    /// Lê o evento recebido e preenche Result.Dados com a resposta ao equipamento
    /// </summary>
    protected abstract Task IdentificarEventoAsync(EquipamentoFacial equipamentoFacial, string eventos, CancellationToken cancellationToken);

    /// <summary>
    /// Retorna a pessoa do evento ou, no lugar dela, a resposta pronta ao equipamento
    /// </summary>
    protected abstract Task<Tuple<Pessoa, ValidacaoAcessoResponse>> GetPessoaOrError(object evento, CancellationToken cancellationToken);

    /// <summary>
    /// Every handled event ends in success with the terminal's reply in Dados, so the event is
    /// always set for publishing; it carries the person's outcome when a person was involved.
    /// </summary>
    public virtual async Task<Result<TResponse>> Handle(TCommand request, CancellationToken cancellationToken)
    {
        var ip = _sessionService.GetRemoteIP();

        _equipamentoFacial = await _cacheService.GetOrCreateAsync("EquipamentoFacial_" + ip,
            _equipamentoFacialRepository.GetByIPAsync, ip, TimeSpan.FromMinutes(30), cancellationToken);

        if (_equipamentoFacial is null)
        {
            _logger.LogWarning("Evento recebido de um equipamento facial não cadastrado: {IP}", ip);
            Result.Dados = ToResponse(Negado(ValidacaoAcesso.EquipamentoFacialNaoEncontrado));
        }
        else if (_equipamentoFacial.ind_Ativo != 1)
        {
            Result.Dados = ToResponse(Negado(ValidacaoAcesso.EquipamentoFacialDesabilitado));
        }
        else if (!await EquipamentoLicenciadoAsync(_equipamentoFacial, cancellationToken))
        {
            Result.Dados = ToResponse(Negado(ValidacaoAcesso.QuantidadeFaciaisExcedida));
        }
        else
        {
            await IdentificarEventoAsync(_equipamentoFacial, request.Eventos, cancellationToken);
        }

        request.Event = new TratarEventosEvent { Evento = _pessoaEvento };

        Result.StatusCode = 200;
        Result.Sucesso = true;

        return Result;
    }

    /// <summary>
    /// Valida o acesso da pessoa identificada no evento. Com passagem automática a passagem é
    /// registrada na hora; sem ela o acesso fica pendente até o equipamento informar a porta aberta.
    /// </summary>
    protected async Task<TResponse> TratarAccessControlEventAsync(EquipamentoFacial equipamentoFacial, object evento, CancellationToken cancellationToken)
    {
        var (pessoa, resposta) = await GetPessoaOrError(evento, cancellationToken);

        if (resposta is not null)
            return ToResponse(resposta);

        if (pessoa is null)
            return ToResponse(Negado(ValidacaoAcesso.PessoaNaoIdentificada));

        var negado = await ValidarAcessoAsync(pessoa, equipamentoFacial, cancellationToken);
        if (negado is not null)
            return ToResponse(negado);

        if (equipamentoFacial.ind_PassagemAutomatica == 1)
        {
            await RegistrarPassagem(pessoa, equipamentoFacial, cancellationToken);
            return ToResponse(new ValidacaoAcessoResponse { liberado = true, mensagem = ValidacaoAcesso.AcessoRealizado });
        }

        // A previous authorisation at this terminal whose door never opened is a withdrawal.
        if (TratarEventosEstado.Pendentes.TryRemove(equipamentoFacial.id_Facial, out var anterior))
            await _logAcessoRepository.LogarDesistenciaAcesso(anterior.PIN, anterior.id_Cartao, anterior.id_Area, equipamentoFacial.id_Facial, cancellationToken);

        TratarEventosEstado.Pendentes[equipamentoFacial.id_Facial] = new AcessoPendente(pessoa.PIN, _cartao!.id_Cartao, equipamentoFacial.AreaEquipamentoFacial.id_Area);

        await LogarAcessoAsync(pessoa, equipamentoFacial.AreaEquipamentoFacial.id_Area, equipamentoFacial.id_Facial, MensagensEnum.ACESSO_AUTORIZADO, cancellationToken);
        return ToResponse(Liberado(pessoa, false, ValidacaoAcesso.AcessoAutorizado));
    }

    /// <summary>
    /// Porta aberta: registra a passagem do acesso pendente do equipamento.
    /// </summary>
    protected async Task<TResponse> TratarDoorStatusAsync(EquipamentoFacial equipamentoFacial, CancellationToken cancellationToken)
    {
        if (!TratarEventosEstado.Pendentes.TryRemove(equipamentoFacial.id_Facial, out var pendente))
            return ToResponse(new ValidacaoAcessoResponse { liberado = false, mensagem = "" });

        var pessoa = await _pessoasRepository.GetByIdSemFotoAsync(pendente.PIN, cancellationToken);
        if (pessoa is null)
            return ToResponse(Negado(ValidacaoAcesso.PessoaNaoIdentificada));

        _cartao = pessoa.Cartoes?.FirstOrDefault(c => c.id_Cartao == pendente.id_Cartao);

        await RegistrarPassagem(pessoa, equipamentoFacial, cancellationToken);
        return ToResponse(new ValidacaoAcessoResponse { liberado = true, mensagem = ValidacaoAcesso.AcessoRealizado });
    }

    /// <summary>
    /// Grava a passagem no log de acesso e leva a pessoa para a área do equipamento. Leaving
    /// through an external area writes off visitor and provisional cards where the terminal is set
    /// to do so.
    /// </summary>
    protected async Task RegistrarPassagem(Pessoa pessoa, EquipamentoFacial equipamentoFacial, CancellationToken cancellationToken)
    {
        var areaEquipamento = equipamentoFacial.AreaEquipamentoFacial;
        if (areaEquipamento is null)
            return;

        _cartao ??= CartoesDeAcesso(pessoa).FirstOrDefault(c => c.ind_Ativo == 1);

        await LogarAcessoAsync(pessoa, areaEquipamento.id_Area, equipamentoFacial.id_Facial, MensagensEnum.ACESSO_REALIZADO, cancellationToken);

        pessoa.SetArea(areaEquipamento.id_Area);
        TratarEventosEstado.UltimasPassagens[pessoa.PIN] = DateTime.Now;

        if (_cartao is not null && areaEquipamento.Area?.ind_Externo == 1
            && ((_cartao.id_TipoCartao == (int)TipoCartaoEnum.Visitante && equipamentoFacial.ind_BaixaAutomaticaVisitante == 1)
                || (_cartao.id_TipoCartao == (int)TipoCartaoEnum.Provisorio && equipamentoFacial.ind_BaixaAutomaticaProvisorio == 1)))
        {
            await _cartoesRepository.BaixarCartaoAsync(_cartao.id_Cartao, cancellationToken);
        }

        if (_appSettingsService.GetAppSettings().APISettings?.desligarReleAposPassagem == true)
            _facialService.DesligarRele(equipamentoFacial);

        _pessoaEvento = NovoPessoaEvento(pessoa, true, ValidacaoAcesso.AcessoRealizado);
    }

    /// <summary>
    /// Returns null when the person has an active card in validity, which is kept for the access
    /// log; vehicle cards do not open facial terminals.
    /// </summary>
    protected async Task<ValidacaoAcessoResponse?> ValidarCartoes(EquipamentoFacial equipamentoFacial, Pessoa pessoa, CancellationToken cancellationToken)
    {
        var cartoes = CartoesDeAcesso(pessoa);
        var hoje = DateTime.Now.ToString("yyyyMMdd");
        var area = equipamentoFacial.AreaEquipamentoFacial?.id_Area;

        if (cartoes.Count == 0)
            return await NegarAsync(pessoa, null, equipamentoFacial.id_Facial, MensagensEnum.SEM_CARTAO, ValidacaoAcesso.SemCartao, cancellationToken);

        var ativos = cartoes.Where(c => c.ind_Ativo == 1).ToList();
        if (ativos.Count == 0)
            return await NegarAsync(pessoa, area, equipamentoFacial.id_Facial, MensagensEnum.CARTAO_DESABILITADO, ValidacaoAcesso.CartaoDesabilitado, cancellationToken);

        _cartao = ativos.FirstOrDefault(c => string.IsNullOrEmpty(c.dt_Validade) || hoje.CompareTo(c.dt_Validade) <= 0);
        if (_cartao is null)
        {
            _cartao = ativos[0];
            return await NegarAsync(pessoa, area, equipamentoFacial.id_Facial, MensagensEnum.CARTAO_EXPIRADO, ValidacaoAcesso.CartaoExpirado, cancellationToken);
        }

        return null;
    }

    protected async Task<ValidacaoAcessoResponse> RetornarEntradaNegada(Pessoa pessoa, int id_Area, int id_Facial, CancellationToken cancellationToken)
        => await NegarAsync(pessoa, id_Area, id_Facial, MensagensEnum.ENTRADA_NEGADA, ValidacaoAcesso.EntradaNegada, cancellationToken);

    protected async Task<ValidacaoAcessoResponse> RetornarReentradaNegada(Pessoa pessoa, EquipamentoFacial equipamentoFacial, CancellationToken cancellationToken)
        => await NegarAsync(pessoa, equipamentoFacial.AreaEquipamentoFacial?.id_Area, equipamentoFacial.id_Facial, MensagensEnum.REENTRADA_NEGADA, ValidacaoAcesso.ReentradaNegada, cancellationToken);

    #region Privates
    /// <summary>
    /// Checks in order: person enabled, cards, the terminal's area among the person's areas, a
    /// schedule of the person that the terminal also holds in force now (on a holiday only
    /// schedules marked for holidays), then re-entry: with anti double entry on the area or on the
    /// person, a person already in this area may not enter it again. Returns null when access is allowed.
    /// </summary>
    private async Task<ValidacaoAcessoResponse?> ValidarAcessoAsync(Pessoa pessoa, EquipamentoFacial equipamentoFacial, CancellationToken cancellationToken)
    {
        if (pessoa.ind_Ativo != 1)
        {
            _cartao = CartoesDeAcesso(pessoa).FirstOrDefault();
            return await NegarAsync(pessoa, equipamentoFacial.AreaEquipamentoFacial?.id_Area, equipamentoFacial.id_Facial, MensagensEnum.PESSOA_DESABILITADA, ValidacaoAcesso.PessoaDesabilitada, cancellationToken);
        }

        var erroCartao = await ValidarCartoes(equipamentoFacial, pessoa, cancellationToken);
        if (erroCartao is not null)
            return erroCartao;

        var areaEquipamento = equipamentoFacial.AreaEquipamentoFacial;
        if (areaEquipamento is null)
            return Negado(ValidacaoAcesso.EquipamentoFacialAreasNaoEncontradas);

        if (pessoa.Areas is null || !pessoa.Areas.Any(a => a.id_Area == areaEquipamento.id_Area))
            return await RetornarEntradaNegada(pessoa, areaEquipamento.id_Area, equipamentoFacial.id_Facial, cancellationToken);

        if (equipamentoFacial.Acessos is null || equipamentoFacial.Acessos.Count == 0)
            return await NegarAsync(pessoa, areaEquipamento.id_Area, equipamentoFacial.id_Facial, MensagensEnum.ACESSO_NEGADO, ValidacaoAcesso.EquipamentoFacialAcessosNaoEncontrados, cancellationToken);

        var feriados = await _cacheService.GetOrCreateAsync("Feriados", _feriadosRepository.GetAllAtivosAsync, null, cancellationToken);
        var agora = DateTime.Now;
        var feriado = feriados.Any(f => f.dt_Feriado == agora.ToString("yyyyMMdd"));

        var acessoVigente = (pessoa.Acessos ?? new List<Acesso>())
            .Where(a => equipamentoFacial.Acessos.Any(e => e.id_Acesso == a.id_Acesso))
            .FirstOrDefault(a => HorarioValido(a, agora, feriado));

        if (acessoVigente is null)
            return await NegarAsync(pessoa, areaEquipamento.id_Area, equipamentoFacial.id_Facial, MensagensEnum.HORARIO_INVALIDO, ValidacaoAcesso.HorarioInvalido, cancellationToken);

        if ((areaEquipamento.Area?.ind_AntiDuplaEntrada == 1 || pessoa.ind_DuplaEntrada == 1) && pessoa.id_AreaAtual == areaEquipamento.id_Area)
            return await RetornarReentradaNegada(pessoa, equipamentoFacial, cancellationToken);

        int segundos = _appSettingsService.GetAppSettings().APISettings?.segundosAcessarNovamente ?? 0;
        if (segundos > 0 && TratarEventosEstado.UltimasPassagens.TryGetValue(pessoa.PIN, out var ultima)
            && (agora - ultima).TotalSeconds < segundos)
            return await NegarAsync(pessoa, areaEquipamento.id_Area, equipamentoFacial.id_Facial, MensagensEnum.REENTRADA_NEGADA, ValidacaoAcesso.ReentradaNegadaTempo, cancellationToken);

        return null;
    }

    /// <summary>
    /// Times are "HHmm" text; a window whose end is before its start runs past midnight.
    /// </summary>
    private static bool HorarioValido(Acesso acesso, DateTime agora, bool feriado)
    {
        var dia = feriado ? acesso.ind_Feriado : agora.DayOfWeek switch
        {
            DayOfWeek.Sunday => acesso.ind_Domingo,
            DayOfWeek.Monday => acesso.ind_Segunda,
            DayOfWeek.Tuesday => acesso.ind_Terca,
            DayOfWeek.Wednesday => acesso.ind_Quarta,
            DayOfWeek.Thursday => acesso.ind_Quinta,
            DayOfWeek.Friday => acesso.ind_Sexta,
            _ => acesso.ind_Sabado
        };

        if (dia != 1)
            return false;

        var hora = agora.ToString("HHmm");
        return string.CompareOrdinal(acesso.hr_HoraInicial, acesso.hr_HoraFinal) <= 0
            ? string.CompareOrdinal(hora, acesso.hr_HoraInicial) >= 0 && string.CompareOrdinal(hora, acesso.hr_HoraFinal) <= 0
            : string.CompareOrdinal(hora, acesso.hr_HoraInicial) >= 0 || string.CompareOrdinal(hora, acesso.hr_HoraFinal) <= 0;
    }

    private static List<Cartao> CartoesDeAcesso(Pessoa pessoa)
        => (pessoa.Cartoes ?? new List<Cartao>()).Where(c => c.id_TipoCartao != (int)TipoCartaoEnum.Veiculo).ToList();

    /// <summary>
    /// The access log needs a card and an area, so a refusal without either is only answered and
    /// sent to the monitor.
    /// </summary>
    private async Task<ValidacaoAcessoResponse> NegarAsync(Pessoa pessoa, int? id_Area, int id_Facial, MensagensEnum mensagem, string texto, CancellationToken cancellationToken)
    {
        if (id_Area.HasValue)
            await LogarAcessoAsync(pessoa, id_Area.Value, id_Facial, mensagem, cancellationToken);

        _pessoaEvento = NovoPessoaEvento(pessoa, false, texto);

        return Negado(texto);
    }

    private async Task LogarAcessoAsync(Pessoa pessoa, int id_Area, int id_Facial, MensagensEnum mensagem, CancellationToken cancellationToken)
    {
        var cartao = _cartao ?? CartoesDeAcesso(pessoa).FirstOrDefault();
        if (cartao is null)
            return;

        var agora = DateTime.Now;
        await _logAcessoRepository.InsertAsync(LogAcesso.Create(pessoa.PIN, cartao.id_Cartao, id_Area, agora.ToString("yyyyMMdd"), agora.ToString("HHmm"), (int)mensagem, id_Facial), cancellationToken);
    }

    private ValidacaoAcessoResponse Liberado(Pessoa pessoa, bool realizado, string texto)
    {
        _pessoaEvento = NovoPessoaEvento(pessoa, realizado, texto);
        return new ValidacaoAcessoResponse { liberado = true, mensagem = texto };
    }

    private static ValidacaoAcessoResponse Negado(string texto) => new() { liberado = false, mensagem = texto };

    private PessoaEvento NovoPessoaEvento(Pessoa pessoa, bool realizado, string texto) => new()
    {
        PIN = pessoa.PIN,
        Nome = pessoa.dsc_Nome,
        Cartao = _cartao?.dsc_Numero,
        Area = _equipamentoFacial?.AreaEquipamentoFacial?.Area?.dsc_Area,
        EquipamentoFacial = _equipamentoFacial?.dsc_Facial,
        AcessoRealizado = realizado,
        Mensagem = texto
    };

    /// <summary>
    /// A licence answer that is not a number is the licence's own error, and refuses the terminal.
    /// </summary>
    private async Task<bool> EquipamentoLicenciadoAsync(EquipamentoFacial equipamentoFacial, CancellationToken cancellationToken)
    {
        var maximo = _licenciamentoRepository.GetMaximoFaciaisPermitidos(((TipoEquipamentoFacialEnum)equipamentoFacial.id_TipoFacial).ToString());

        return int.TryParse(maximo, out var maximoFaciais)
            && await _equipamentoFacialRepository.TotalEquipamentosPorTipoAsync(equipamentoFacial.id_TipoFacial, cancellationToken) <= maximoFaciais;
    }
    #endregion
}

/// <summary>
/// Access granted at a terminal without automatic passage, waiting for its door to open.
/// </summary>
internal record AcessoPendente(string PIN, int id_Cartao, int id_Area);

/// <summary>
/// Static, so it is shared by the Dahua and Hikvision handlers and lasts for the process.
/// </summary>
internal static class TratarEventosEstado
{
    public static readonly ConcurrentDictionary<int, AcessoPendente> Pendentes = new();
    public static readonly ConcurrentDictionary<string, DateTime> UltimasPassagens = new();
}
