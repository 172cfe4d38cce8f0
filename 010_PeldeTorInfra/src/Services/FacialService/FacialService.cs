/*
 * Pushes people, card numbers, photos, access schedules, holidays and device settings to Hikvision
 * and Dahua facial readers, and reads back access logs, user counts and the users already stored
 * on them. Public dispatch methods switch on id_TipoFacial and pass the equipment to a vendor
 * branch. That branch builds connection data with a decrypted password and the configured timeout,
 * then calls the vendor integration client. Bulk sends run one task per device, each on its own
 * person list, and collect messages keyed by device name. A device found offline or failing with a
 * connection error has its work stored as pending through the repository, and finished operations
 * are written to the operation log.
 */
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Shared;
using PeldeTor.Infra.Settings;
using IntegrationHV.Aggregates.Requests.CargaMassa;
using IntegrationHV.Aggregates.Requests.FDLib.Record;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IntegrationHV.Aggregates.Common;
using IntegrationHV.Aggregates.Requests.CardInfo;
using IntegrationHV.Aggregates.Requests.CardInfo.Record;
using IntegrationHV.Aggregates.Requests.UserInfo;
using IntegrationHV.Aggregates.Requests.UserInfo.Record;
using IntegrationHV.Aggregates.Requests.UserInfo.Search;
using IntegrationHV.EntryPoint;
using IntegrationHikvision.Aggregates.Requests.AntiSneak;
using IntegrationHikvision.Aggregates.Requests.CardReader;
using IntegrationHikvision.Aggregates.Requests.Door;
using IntegrationHikvision.Aggregates.Requests.ListeningMode;
using IntegrationHikvision.Aggregates.Requests.RemoteCheck;
using Microsoft.Extensions.Logging;
using MilaVan.Domain.Common;
using MilaVan.Domain.Requests.RequestLogsGet;
using MilaVan.Domain.Requests.RequestPersonAdd;
using MilaVan.Domain.Requests.RequestPersonDelete;
using MilaVan.EntryPoint;
using PeldeTor.Domain.Models.EquipamentosFaciais;
using MilaVan.Domain.Requests.RequestHolidaysAdd;
using MilaVan.Domain.Requests.RequestScheduleAdd;
using MilaVan.Domain.Requests.RequestSetSensorStatus;
using MilaVan.Domain.Requests.RequestSetUnlockHoldInterval;
using static MilaVan.EntryPoint.IntegrationDahua;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.Processing;
using PessoaData = IntegrationHV.Aggregates.Requests.CargaMassa.PessoaData;
using TipoFacialEnum = PeldeTor.Domain.Enums.TipoEquipamentoFacialEnum;
using PeldeTor.Domain.Models;
using System.Diagnostics;

namespace PeldeTor.Infra.Services.FacialService;

/// <summary>
/// Apart from the injected services and settings, nothing is kept between calls: every vendor call
/// builds a fresh integration client and connection data. Concurrent device tasks therefore share
/// only the repository, cache, logger and settings objects.
/// </summary>
public class FacialService : IFacialService
{
    private IEquipamentoFacialRepository _equipamentoFacialRepository;
    private ICriptografiaService _criptografiaService;
    /// <summary>
    /// Caches equipment looked up by IP. Only LiberarAntiPassBackHikvision reads it.
    /// </summary>
    private readonly ICacheService _cacheService;
    /// <summary>
    /// Supplies timeoutFacial for every connection, fotoLarguraPixels and fotoAlturaPixels for
    /// photo resizing, and hikivisionEnviarHora, which decides whether Hikvision clocks are set
    /// before a send.
    /// </summary>
    private APISettings _APISettings;
    private readonly ILogger<FacialService> _logger;

    /// <summary>
    /// Returns the raw client result. ThreadDahua and DeleteAllPessoasDahua send the same time
    /// request before they change anything on the reader.
    /// </summary>
    public object SetDahuaTime(EquipamentoFacial equipamento)
    {
        var integrationDahua = new IntegrationDahua();
        var serverDataDahua = PrepareDahuaServerData(equipamento);

        return integrationDahua.RequestSetTime(serverDataDahua);
    }
    /// <summary>
    /// Relay off maps to RequestCloseDoor. The raw client result is returned, and DesligarRele
    /// wraps this call in a try block that turns an exception into false.
    /// </summary>
    public object DesligarReleDahua(EquipamentoFacial equipamento)
    {
        var integrationDahua = new IntegrationDahua();
        var serverDataDahua = PrepareDahuaServerData(equipamento);

        return integrationDahua.RequestCloseDoor(serverDataDahua);
    }
    /// <summary>
    /// Relay on maps to RequestOpenDoor. LigarRele wraps this call the same way DesligarRele wraps
    /// the close.
    /// </summary>
    public object LigarReleDahua(EquipamentoFacial equipamento)
    {
        var integrationDahua = new IntegrationDahua();
        var serverDataDahua = PrepareDahuaServerData(equipamento);

        return integrationDahua.RequestOpenDoor(serverDataDahua);
    }
    /// <summary>
    /// Pushes reader settings and returns each client result in the order sent: sensor status, door
    /// state, unlock hold interval, then online mode when configured.
    /// </summary>
    public IEnumerable<object> EnviarConfiguracoesDahua(EquipamentoFacial equipamento)
    {
        var integrationDahua = new IntegrationDahua();
        var serverDataDahua = PrepareDahuaServerData(equipamento);

        var list = new List<object>();
        // An unreachable reader returns the empty list, and none of the configuration requests are
        // sent.
        if (integrationDahua.CheckIfEquipmentIsOff(serverDataDahua))
        {
            return list;
        }

        list.Add(integrationDahua.RequestSetSensorStatus(new SetSensorStatusRequest { Enable = true }, serverDataDahua));
        list.Add(integrationDahua.RequestDoorState(serverDataDahua));
        // ind_TempoRele goes out as the unlock hold interval in seconds. The Hikvision branch uses
        // the same field for door open duration and swipe interval.
        list.Add(integrationDahua.RequestSetUnlockHoldInterval(new SetUnlockHoldInterval() { Seconds = equipamento.ind_TempoRele }, serverDataDahua));
        // Online mode points the reader at dsc_ServidorEventos, so a blank or null event server
        // skips that request entirely.
        if (!string.IsNullOrWhiteSpace(equipamento.dsc_ServidorEventos))
        {
            list.Add(integrationDahua.RequestConfigOnlineMode(serverDataDahua, equipamento.dsc_ServidorEventos));
        }

        return list;
    }
    private bool CheckIfEquipmentIsOffDahua(EquipamentoFacial equipamento)
    {
        var integrationDahua = new IntegrationDahua();
        var serverDataDahua = PrepareDahuaServerData(equipamento);

        return integrationDahua.CheckIfEquipmentIsOff(serverDataDahua);
    }
    /// <summary>
    /// The start and end strings are passed through without parsing, so their format must be one
    /// the Dahua client accepts.
    /// </summary>
    private object RecuperarLogsAcessoDahua(EquipamentoFacial equipamento, string dataInicio, string dataFim)
    {
        var integrationDahua = new IntegrationDahua();
        var serverDataDahua = PrepareDahuaServerData(equipamento);
        var requestLog = new LogsGetRequest()
        {
            StartTime = dataInicio,
            EndTime = dataFim,
        };

        return integrationDahua.RequestLogsGet(requestLog, serverDataDahua);
    }
    private long PessoasCountDahua(EquipamentoFacial equipamento)
    {
        var integrationDahua = new IntegrationDahua();
        var serverDataDahua = PrepareDahuaServerData(equipamento);

        return integrationDahua.RequestPeopleCount(serverDataDahua);
    }
    /// <summary>
    /// Photos are requested for exactly the UserID values returned by the card listing. Both
    /// results go back together in an anonymous object with users and fotos members.
    /// </summary>
    private object ImportarPessoasFacialDahua(EquipamentoFacial equipamento)
    {
        var integrationDahua = new IntegrationDahua();
        var serverDataDahua = PrepareDahuaServerData(equipamento);

        var users = integrationDahua.RequesPeopleGetAllCards(serverDataDahua);

        var fotos = integrationDahua.RequestGetFotos(serverDataDahua, users.Info.Select(u => u.UserID).ToList());

        return new { users, fotos };
    }
    private ServerData PrepareDahuaServerData(EquipamentoFacial equipamentoFacial)
    {
        return new ServerData()
        {
            FacialUser = equipamentoFacial.dsc_User,
            FacialPassword = _criptografiaService.Descriptografar(equipamentoFacial.dsc_Senha),
            RequestURL = equipamentoFacial.dsc_URL,
            RequestPort = equipamentoFacial.dsc_Porta,
            Timeout = _APISettings.timeoutFacial
        };
    }
    /// <summary>
    /// Builds an add request carrying name, one base64 photo and a card. The card number is the
    /// decimal dsc_Interno rewritten as upper-case hex and left-padded to eight digits, so "255"
    /// becomes "FF" and then "000000FF". PadLeft never trims, so a longer hex value is kept whole.
    /// A null or non-numeric number makes long.Parse throw.
    /// </summary>
    private PersonAddRequest PrepareFacialDataLoadDahua(FacialCoreData coreData)
    {
        return new PersonAddRequest()
        {
            Data = new PersonAddRequestData()
            {
                UserID = coreData.Pin,
                PersonInfo = new PersonAddRequestInfo()
                {
                    UserNamer = coreData.Nome,
                    PhotoData = new List<string>() { coreData.Foto }
                },
                UserCard = new UserCard()
                {
                    CardName = coreData.Nome,
                    CardNo = long.Parse(coreData.NumeroInternoCartao).ToString("X").PadLeft(8, '0'),
                    UserID = coreData.Pin,
                    CardStatus = 0,
                    CardType = 0,
                    TimeSections = coreData.Acessos
                },
            }
        };
    }
    /// <summary>
    /// Same card and time sections as PrepareFacialDataLoadDahua but without PersonInfo, so no name
    /// block and no photo are sent. EnvioDahua uses it for people who have no photos.
    /// </summary>
    private PersonAddRequest PrepareFacialDataSemFotoLoadDahua(FacialCoreData coreData)
    {
        return new PersonAddRequest()
        {
            Data = new PersonAddRequestData()
            {
                UserID = coreData.Pin,
                UserCard = new UserCard()
                {
                    CardName = coreData.Nome,
                    CardNo = long.Parse(coreData.NumeroInternoCartao).ToString("X").PadLeft(8, '0'),
                    UserID = coreData.Pin,
                    CardStatus = 0,
                    CardType = 0,
                    TimeSections = coreData.Acessos
                },
            }
        };
    }
    /// <summary>
    /// Only the user ID is needed to delete a person. Callers add the inner Data to a
    /// DeleteMultiRequest instead of sending this request alone.
    /// </summary>
    private DeleteRequest PrepareFacialDataDeleteDahua(string PIN)
    {
        return new DeleteRequest()
        {
            Data = new DeleteRequestData()
            {
                UserID = PIN
            }
        };
    }
    /// <summary>
    /// Clears every card and photo from the reader after setting its clock, and returns one error
    /// message per failed part.
    /// </summary>
    private List<Mensagens> DeleteAllPessoasDahua(EquipamentoFacial equipamento)
    {
        var msgs = new List<Mensagens>();
        var integrationDahua = new IntegrationDahua();
        var serverDataDahua = PrepareDahuaServerData(equipamento);

        integrationDahua.RequestSetTime(serverDataDahua);
        // The first result is read as the card deletion and the second as the photo deletion. Any
        // code other than 200 adds an error, and both checks run independently, so the list can
        // hold zero, one or two messages.
        var responses = integrationDahua.RequestPeopleDelete(serverDataDahua).ToList();
        if (responses[0].Code != 200)
        {
            msgs.Add(new Mensagens() { Mensagem = $"Falha ao deletar todos os cartões - Mensagem: {responses[0].Message}", Level = MensagemLevelEnum.Error });
        }
        if (responses[1].Code != 200)
        {
            msgs.Add(new Mensagens() { Mensagem = $"Falha ao deletar todas as fotos - Mensagem: {responses[1].Message}", Level = MensagemLevelEnum.Error });
        }
        return msgs;
    }
    /// <summary>
    /// Sends one multi-delete for all given PINs and skips the request when the list is empty. A
    /// delete log entry is written for every person without reading the reader's answer, and msgs
    /// is returned exactly as received.
    /// </summary>
    private List<Mensagens> DeletePessoasDahua(IntegrationDahua integrationDahua, ServerData serverDataDahua,
        EquipamentoFacial equipamento, List<Pessoa> pessoas, ref List<Mensagens> msgs)
    {
        var listRequestsDelete = new DeleteMultiRequest();
        foreach (var person in pessoas)
        {
            listRequestsDelete.Data.Add(PrepareFacialDataDeleteDahua(person.PIN).Data);
        }

        if (listRequestsDelete.Data.Count > 0)
        {
            integrationDahua.RequestPersonDeleteMulti(listRequestsDelete, serverDataDahua);
        }

        LogarDeletes(equipamento, pessoas);

        return msgs;
    }

    /// <summary>
    /// Turns each person into an add entry, sends the whole batch in one multi-add request, then
    /// lets TratarRespostasDahua undo the entries the reader refused. The card number is the
    /// dsc_Interno of the first card whose ind_Ativo is 1.
    /// </summary>
    private void EnvioDahua(IntegrationDahua integrationDahua, ServerData serverDataDahua, List<Pessoa> pessoas,
        ref List<Mensagens> msgs)
    {
        var listRequests = new PersonAddMultiRequest();
        foreach (var person in pessoas)
        {
            // A person with no photos is sent card-only through PrepareFacialDataSemFotoLoadDahua,
            // and continue skips the photo branch.
            if (person.Fotos.Count() == 0)
            {
                FacialCoreData coreData = new FacialCoreData()
                {
                    Pin = person.PIN,
                    Nome = person.dsc_Nome,
                    NumeroInternoCartao = person.Cartoes.Where(i => i.ind_Ativo.HasValue && i.ind_Ativo.Value == 1)
                        .Select(i => i.dsc_Interno).FirstOrDefault(),
                    Acessos = person.Acessos.Select(a => a.id_Acesso).ToList()
                };
                listRequests.Data.Add(PrepareFacialDataSemFotoLoadDahua(coreData).Data);
                continue;
            }
            // With photos, only the first one is used, resized to the configured width and height
            // and encoded as base64.
            FacialCoreData pessoaData = new FacialCoreData()
            {
                Pin = person.PIN,
                Nome = person.dsc_Nome,
                Foto = ConverterFotoParaBase64(person.Fotos.First(), _APISettings.fotoLarguraPixels, _APISettings.fotoAlturaPixels),
                NumeroInternoCartao = person.Cartoes.Where(i => i.ind_Ativo.HasValue && i.ind_Ativo.Value == 1)
                    .Select(i => i.dsc_Interno).FirstOrDefault(),
                Acessos = person.Acessos.Select(a => a.id_Acesso).ToList()
            };
            listRequests.Data.Add(PrepareFacialDataLoadDahua(pessoaData).Data);
        }

        var responses = integrationDahua.RequestPersonAddMulti(listRequests, serverDataDahua);

        // TratarRespostasDahua removes refused people from this same list. ThreadDahua later
        // passes the list to LogarInsertOuUpdate, so refused people are not logged as sent.
        TratarRespostasDahua(responses, integrationDahua, serverDataDahua, ref pessoas, ref msgs);
    }
    private void TratarRespostasDahua(IEnumerable<IRequestResult> responses, IntegrationDahua integrationDahua,
        ServerData serverDataDahua, ref List<Pessoa> pessoas, ref List<Mensagens> msgs)
    {
        // Any item returned by RequestPersonAddMulti is a person whose card or photo was refused;
        // an empty or null result means everything was accepted.
        if (responses != null && responses.Count() > 0)
        {
            // Each refused PIN gets an error message and leaves the caller's list. It is also
            // queued for deletion from the reader in a single multi-delete request sent after the
            // loop.
            var listRequestsDelete = new DeleteMultiRequest();
            foreach (var response in responses)
            {
                msgs.Add(new Mensagens()
                {
                    Mensagem = $"Falha ao adicionar a foto da pessoa com o pin {response.PIN}",
                    Level = MensagemLevelEnum.Error
                });
                // Removal matches on PIN, so every entry sharing that PIN leaves the list.
                pessoas.RemoveAll(p => p.PIN == response.PIN);

                listRequestsDelete.Data.Add(PrepareFacialDataDeleteDahua(response.PIN).Data);
            }
            integrationDahua.RequestPersonDeleteMulti(listRequestsDelete, serverDataDahua);
        }
    }
    /// <summary>
    /// Order of steps: offline check, clock sync, then either a delete, or an optional pre-delete
    /// for Insert followed by card-conflict cleanup, the add batch and the operation log. Any
    /// operation other than Delete and Insert goes straight to conflict cleanup and sending.
    /// </summary>
    private async Task<List<Mensagens>> ThreadDahua(EquipamentoFacial equipamento, List<Pessoa> pessoas, TipoOperacaoFacialEnum operacao, CancellationToken cancellationToken)
    {
        var msgs = new List<Mensagens>();
        var integrationDahua = new IntegrationDahua();
        var serverDataDahua = PrepareDahuaServerData(equipamento);

        // When the reader does not answer, the whole batch is stored as pending and no request
        // touching people is made.
        if (integrationDahua.CheckIfEquipmentIsOff(serverDataDahua))
        {
            return await TratarTimeout(equipamento, pessoas, operacao, cancellationToken);
        }

        integrationDahua.RequestSetTime(serverDataDahua);

        // Delete returns right after the multi-delete, skipping conflict cleanup, sending and the
        // insert/update log.
        if (operacao == TipoOperacaoFacialEnum.Delete)
        {
            return DeletePessoasDahua(integrationDahua, serverDataDahua, equipamento, pessoas, ref msgs);
        }

        if (operacao == TipoOperacaoFacialEnum.Insert)
        {
            //O código do pessoa é um ID único, QUALQUER pessoa que já tenha o código da pessoa cadastrada
            //deve ser deletada
            var pessoasEquipamentoDahua = integrationDahua.RequesPeopleGetAllCards(serverDataDahua).Info.Select(p => p.UserID).ToList();

            // Only batch members whose PIN the reader already holds are deleted first; the add
            // batch then sends them fresh.
            var pessoasToDelete = pessoas.Where(p => pessoasEquipamentoDahua.Contains(p.PIN)).ToList();

            if (pessoasToDelete.Count > 0)
            {
                DeletePessoasDahua(integrationDahua, serverDataDahua, equipamento, pessoasToDelete, ref msgs);
                // The pause between the delete and the next requests honours the token. A
                // cancellation throws out of ThreadDahua into the handlers in EnvioFacialThread.
                await Task.Delay(500, cancellationToken);
            }
        }
        // Resolve conflitos de cartão: se outra pessoa já usa o cartão no leitor, deleta antes de enviar
        ResolverConflitosDeCartao(integrationDahua, serverDataDahua, equipamento, pessoas, ref msgs);

        // Sending comes after conflict cleanup, so an active card held by another reader user is
        // already freed when the add batch arrives.
        EnvioDahua(integrationDahua, serverDataDahua, pessoas, ref msgs);

        // Only people still in the list are logged; those refused in TratarRespostasDahua were
        // already removed.
        LogarInsertOuUpdate(equipamento, pessoas, operacao);
        return msgs;
    }
    /// <summary>
    /// Antes de enviar, verifica se o cartão da pessoa já está cadastrado no leitor para outro usuário.
    /// Se estiver, deleta a pessoa conflitante para liberar o cartão.
    /// </summary>
    private void ResolverConflitosDeCartao(IntegrationDahua integrationDahua, ServerData serverDataDahua,
        EquipamentoFacial equipamento, List<Pessoa> pessoas, ref List<Mensagens> msgs)
    {
        // Collects the reader-side user IDs holding a card that belongs to someone in this batch.
        // One lookup request goes out per person with an active card.
        var pinsParaDeletar = new List<string>();

        foreach (var pessoa in pessoas)
        {
            // ind_Ativo == 1 is a lifted nullable comparison, so a null flag counts as inactive. A
            // null Cartoes list, no active card or a null dsc_Interno skips the person.
            var cartaoAtivo = pessoa.Cartoes?.Where(c => c.ind_Ativo == 1).FirstOrDefault();
            if (cartaoAtivo?.dsc_Interno == null) continue;

            try
            {
                // The same hex conversion as PrepareFacialDataLoadDahua, so the number looked up
                // matches the number that will be sent. For example, "255" is searched as
                // "000000FF".
                var hexCard = long.Parse(cartaoAtivo.dsc_Interno).ToString("X").PadLeft(8, '0');
                var conflictingUserId = integrationDahua.RequestFindUserByCardNo(hexCard, serverDataDahua);

                // Se existe um usuário com esse cartão e não é a mesma pessoa, é um conflito
                if (!string.IsNullOrEmpty(conflictingUserId) && conflictingUserId != pessoa.PIN)
                {
                    pinsParaDeletar.Add(conflictingUserId);
                }
            }
            catch
            {
                // Se falhar ao buscar, continua o envio normalmente
            }
        }

        if (pinsParaDeletar.Count > 0)
        {
            var deleteMultiRequest = new DeleteMultiRequest();
            // Distinct keeps a single delete entry when several batch members collide with the
            // same reader user. These deletions get no operation-log entry.
            foreach (var pin in pinsParaDeletar.Distinct())
            {
                deleteMultiRequest.Data.Add(PrepareFacialDataDeleteDahua(pin).Data);
            }
            integrationDahua.RequestPersonDeleteMulti(deleteMultiRequest, serverDataDahua);
        }
    }

    /// <summary>
    /// Sends each access schedule on its own, then all holidays in one request, and returns
    /// readable error strings. An offline reader yields a single error and nothing is sent.
    /// </summary>
    private List<string> EnviarHorariosDeAcessoThread(EquipamentoFacial equipamento, List<Acesso> acessos, List<Feriado> feriados)
    {
        var erros = new List<string>();
        var integrationDahua = new IntegrationDahua();
        var serverDataDahua = PrepareDahuaServerData(equipamento);

        if (integrationDahua.CheckIfEquipmentIsOff(serverDataDahua))
        {
            return new List<string> { "Não foi possivel estabelecer a comunicação com o leitor." };
        }

        foreach (var acesso in acessos)
        {
            // Each day flag is read with .Value, so a null flag throws InvalidOperationException.
            // EnvioHorariosThread's general catch turns that into an "Erro:" entry, and the
            // remaining schedules and the holidays are not sent.
            var scheduleAddRequest = new ScheduleAddRequest()
            {
                Descricao = acesso.dsc_Acesso,
                Domingo = acesso.ind_Domingo.Value,
                Segunda = acesso.ind_Segunda.Value,
                Terca = acesso.ind_Terca.Value,
                Quarta = acesso.ind_Quarta.Value,
                Quinta = acesso.ind_Quinta.Value,
                Sexta = acesso.ind_Sexta.Value,
                Sabado = acesso.ind_Sabado.Value,
                Feriado = acesso.ind_Feriado.Value,
                HoraInicial = acesso.hr_HoraInicial,
                HoraFinal = acesso.hr_HoraFinal
            };

            // id_Acesso is passed as the schedule identifier; these are the same values EnvioDahua
            // places in each card's TimeSections.
            var response = integrationDahua.RequestScheduleAdd(scheduleAddRequest, serverDataDahua, acesso.id_Acesso);

            // A schedule counts as failed on any code other than 200, or when the message is
            // exactly "Error\r\n" even with code 200.
            if (response.Code != 200 || response.Message == "Error\r\n")
            {
                erros.Add($"[{acesso.dsc_Acesso}] Falha ao enviar os horários");
            }
        }

        // Holidays go out in one request even when feriados is empty. A null feriados throws in
        // Select before any request is made.
        var responseFeriados = integrationDahua.RequestHolidayAdd(new HolidayAddRequest()
        {
            holidays = feriados.Select(f => new HolidayAddData()
            {
                name = f.dsc_Feriado,
                date = f.dt_Feriado
            }).ToList()
        }, serverDataDahua);

        if (responseFeriados.Code != 200 || responseFeriados.Message == "Error\r\n")
        {
            erros.Add($"Falha ao enviar os feriados");
        }

        return erros;
    }

    public FacialService(IEquipamentoFacialRepository equipamentoFacialRepository, ICriptografiaService criptografiaService,
        IAppSettingsService appSettingsService, ILogger<FacialService> logger, ICacheService cacheService)
    {
        _equipamentoFacialRepository = equipamentoFacialRepository;
        _criptografiaService = criptografiaService;
        // The as cast gives null when the settings object is not an APISettings. Every later read
        // of timeout, photo size or clock flag depends on this field.
        _APISettings = appSettingsService.GetAppSettings().APISettings as APISettings;
        _logger = logger;
        _cacheService = cacheService;
    }
    /// <summary>
    /// Runs one task per device and returns each device's messages keyed by dsc_Facial.
    /// </summary>
    public async Task<ConcurrentDictionary<string, List<Mensagens>>> EnvioFacialAsync(List<EquipamentoFacial> equipamentos, List<Pessoa> pessoas,
        TipoOperacaoFacialEnum operacao, CancellationToken cancellationToken)
    {
        var tasks = new List<Task>();
        var concurrentResult = new ConcurrentDictionary<string, List<Mensagens>>();

        // Only a null list triggers loading all active devices. An explicitly empty list returns
        // the empty dictionary at once.
        if (equipamentos == null)
        {
            equipamentos = await _equipamentoFacialRepository.GetAllAtivosAsync(cancellationToken);
        }

        if (equipamentos is null || equipamentos.Count == 0)
        {
            return concurrentResult;
        }

        foreach (var equipamento in equipamentos)
        {
            // Each task gets a new list built from ShallowCopy results, so RemoveAll on one
            // device's list leaves the other devices' lists untouched. TryAdd keeps the first
            // result per dsc_Facial, so a second device with the same name has its messages
            // dropped.
            tasks.Add(Task.Run(async () => concurrentResult.TryAdd(equipamento.dsc_Facial,
                await EnvioFacialThread(equipamento, pessoas.Select(p => p.ShallowCopy() as Pessoa).ToList(), operacao, cancellationToken)
            ), cancellationToken));
        }

        // Every device task has ended when WhenAll completes. A task canceled through the token
        // before it starts makes WhenAll throw instead of returning.
        await Task.WhenAll(tasks);
        return concurrentResult;
    }
    /// <summary>
    /// Per-device pipeline: DeleteAll shortcut, area check, area filtering for non-delete
    /// operations, then vendor dispatch inside handlers that store failed work as pending.
    /// </summary>
    private async Task<List<Mensagens>> EnvioFacialThread(EquipamentoFacial equipamento, List<Pessoa> pessoas, TipoOperacaoFacialEnum operacao, CancellationToken cancellationToken)
    {
        var msgs = new List<Mensagens>();

        // DeleteAll ignores both the person list and the area association.
        if (operacao == TipoOperacaoFacialEnum.DeleteAll)
        {
            return DeleteAll(equipamento);
        }

        // The area check below needs AreaEquipamentoFacial, so a device without one returns a
        // warning and is never contacted.
        if (equipamento.AreaEquipamentoFacial == null)
        {
            msgs.Add(new Mensagens()
            {
                Mensagem = "O equipamento facial não está associado a nenhuma área",
                Level = MensagemLevelEnum.Warning
            });
            return msgs;
        }

        // Deletes skip the area filter, so a person can be removed from a reader whatever their
        // area permissions.
        if (operacao != TipoOperacaoFacialEnum.Delete)
        {
            // ValidarPermissaoPorArea trims this list by reference. The trimmed list is what
            // reaches the vendor branch and, on failure, the pending store.
            msgs.AddRange(ValidarPermissaoPorArea(equipamento, ref pessoas));
        }

        // When nobody is left, only the area warnings are returned and the reader is never
        // contacted.
        if (pessoas.Count == 0)
        {
            return msgs;
        }

        try
        {
            // Hikvision returns its messages directly and drops the area warnings. Dahua and
            // UniwellDahua share one branch and also replace msgs. Any other type keeps msgs with
            // only the area warnings.
            switch (equipamento.id_TipoFacial)
            {
                case (int)TipoFacialEnum.Hikivision:
                    return await ThreadHikVision(equipamento, pessoas, operacao, cancellationToken);
                case (int)TipoFacialEnum.Dahua:
                    msgs = await ThreadDahua(equipamento, pessoas, operacao, cancellationToken);
                    break;
                case (int)TipoFacialEnum.UniwellDahua:
                    msgs = await ThreadDahua(equipamento, pessoas, operacao, cancellationToken);
                    break;
                default:
                    break;
            }
        }
        catch (Exception e)
        when (e.Message.Contains("A task was canceled") || e.Message.Contains("Nenhuma conexão pôde ser feita porque a máquina de destino as recusou ativamente"))
        {
            // Clear drops the area warnings too, leaving one offline warning. The list stored as
            // pending is the person list as it stood when the exception hit, including removals
            // already made by the vendor branch.
            msgs.Clear();
            msgs.Add(new Mensagens()
            {
                Mensagem = $"Não foi possivel estabelecer a comunicação com o leitor.",
                Level = MensagemLevelEnum.Warning
            });
            _logger.LogWarning($"O equipamento facial {equipamento.dsc_Facial} está offline");

            //Se não conseguir comunicar com o dispositivo, acumula para evio posterior
            await _equipamentoFacialRepository.GravarPendenciasFacial(equipamento, pessoas, operacao, cancellationToken);
        }
        catch (Exception e)
        {
            // Unlike the offline handler, this one keeps earlier messages and appends the error.
            // It also logs the message and stack trace and stores the batch as pending.
            msgs.Add(new Mensagens()
            {
                Mensagem = $"Erro: {e.Message}.",
                Level = MensagemLevelEnum.Error
            });
            _logger.LogError(e.Message);
            _logger.LogError(e.StackTrace);

            await _equipamentoFacialRepository.GravarPendenciasFacial(equipamento, pessoas, operacao, cancellationToken);
        }

        return msgs;
    }
    /// <summary>
    /// Dispatches the clear-all to the vendor branch. An exception becomes an error message and
    /// skips the operation log.
    /// </summary>
    private List<Mensagens> DeleteAll(EquipamentoFacial equipamento)
    {
        var msgs = new List<Mensagens>();

        try
        {
            switch (equipamento.id_TipoFacial)
            {
                case (int)TipoFacialEnum.Hikivision:
                    msgs.AddRange(DeleteAllPessoasHikVision(equipamento));
                    break;
                case (int)TipoFacialEnum.Dahua:
                    msgs.AddRange(DeleteAllPessoasDahua(equipamento));
                    break;
                case (int)TipoFacialEnum.UniwellDahua:
                    msgs.AddRange(DeleteAllPessoasDahua(equipamento));
                    break;
                default:
                    break;
            }
        }
        catch (Exception e)
        {
            msgs.Add(new Mensagens()
            {
                Mensagem = $"Falha ao deletar todas as pessoas - Mensagem: {e.Message}",
                Level = MensagemLevelEnum.Error
            });
            return msgs;
        }

        // Without an exception, the log entry is written even when DeleteAllPessoasDahua returned
        // failure messages.
        _equipamentoFacialRepository.AddLogsOperacao(new List<string>
        {
            PeldeTor.Domain.DomainMessages.LogOperacao.Facial.FacialLogOperacao.DeleteAllPessoasFeito(equipamento.dsc_Facial)
        }, FuncoesEnum.Facial);
        return msgs;
    }
    /// <summary>
    /// result starts as a plain object. Intelbras and unknown types return it untouched, Hikvision
    /// returns the bool from OpenCloseDoor, Dahua types return the client result, and any exception
    /// gives false.
    /// </summary>
    public object DesligarRele(EquipamentoFacial equipamento)
    {
        object result = new object();

        try
        {
            switch (equipamento.id_TipoFacial)
            {
                case (int)TipoFacialEnum.Intelbras:
                    break;
                case (int)TipoFacialEnum.Hikivision:
                    result = SendOpenCloseDoorHikvision(equipamento, new() { Open = false });
                    break;
                case (int)TipoFacialEnum.Dahua:
                    result = DesligarReleDahua(equipamento);
                    break;
                case (int)TipoFacialEnum.UniwellDahua:
                    result = DesligarReleDahua(equipamento);
                    break;
                default:
                    break;
            }
        }
        catch (Exception e)
        {
            result = false;
        }

        return result;
    }
    /// <summary>
    /// Mirror of DesligarRele that opens the door: Hikvision gets Open = true and Dahua types call
    /// RequestOpenDoor. Result rules are the same.
    /// </summary>
    public object LigarRele(EquipamentoFacial equipamento)
    {
        object result = new object();

        try
        {
            switch (equipamento.id_TipoFacial)
            {
                case (int)TipoFacialEnum.Intelbras:
                    break;
                case (int)TipoFacialEnum.Hikivision:
                    result = SendOpenCloseDoorHikvision(equipamento, new() { Open = true });
                    break;
                case (int)TipoFacialEnum.Dahua:
                    result = LigarReleDahua(equipamento);
                    break;
                case (int)TipoFacialEnum.UniwellDahua:
                    result = LigarReleDahua(equipamento);
                    break;
                default:
                    break;
            }
        }
        catch (Exception e)
        {
            result = false;
        }

        return result;
    }
    /// <summary>
    /// Writes one DeletePessoaFeito entry per person, built from the device name and PIN, in a
    /// single AddLogsOperacao call.
    /// </summary>
    private void LogarDeletes(EquipamentoFacial equipamento, List<Pessoa> pessoas)
    {
        var logs = pessoas.Select(p => PeldeTor.Domain.DomainMessages.LogOperacao.Facial.FacialLogOperacao.DeletePessoaFeito(equipamento.dsc_Facial, p.PIN)).ToList();
        _equipamentoFacialRepository.AddLogsOperacao(logs, FuncoesEnum.Facial);
    }

    /// <summary>
    /// Encoders da imagem
    /// </summary>
    private static ImageCodecInfo GetEncoder(ImageFormat format)
    {
        // Returns the first installed GDI+ encoder whose FormatID equals the format's Guid, or
        // null when none matches.
        return ImageCodecInfo.GetImageEncoders().FirstOrDefault(codec => codec.FormatID == format.Guid);
    }
    /// <summary>
    /// dsc_HashFoto holds the image bytes. They are decoded, resized and re-encoded, and the base64
    /// text of the result is returned.
    /// </summary>
    public string ConverterFotoParaBase64(Foto foto, int width, int height)
    {
        using (var ms = new MemoryStream(foto.dsc_HashFoto))
        {
            using (var msOut = new MemoryStream())
            {
                // Load detects the input format and the resized copy is saved in that same format,
                // so a JPEG stays a JPEG and a PNG stays a PNG.
                using (var sourceImage = SixLabors.ImageSharp.Image.Load(ms, out IImageFormat formato))
                {
                    // Resize gets both dimensions, so a 640x480 photo with settings 300x400 comes
                    // out exactly 300x400. The cloned image is disposed only by the garbage
                    // collector.
                    sourceImage.Clone(i => i.Resize(width, height)).Save(msOut, formato);
                    return Convert.ToBase64String(msOut.ToArray());
                }
            }
        }
    }
    /// <summary>
    /// Drops every person whose Areas do not include the device's area and adds one warning per
    /// dropped person. It requires AreaEquipamentoFacial to be set, which EnvioFacialThread checks
    /// first.
    /// </summary>
    public List<Mensagens> ValidarPermissaoPorArea(EquipamentoFacial equipamento, ref List<Pessoa> pessoas)
    {
        var msgs = new List<Mensagens>();
        var pessoasToRemove = new List<Pessoa>();
        foreach (var pessoa in pessoas)
        {
            if (!pessoa.Areas.Select(a => a.id_Area).Contains(equipamento.AreaEquipamentoFacial.id_Area))
            {
                pessoasToRemove.Add(pessoa);
                msgs.Add(new Mensagens()
                {
                    Mensagem =
                        $"A pessoa com o PIN {pessoa.PIN} não possui permissão na área associada ao equipamento facial.",
                    Level = MensagemLevelEnum.Warning
                });
            }
        }
        // Removal is by PIN, so duplicate entries with a dropped PIN all leave the list.
        pessoas.RemoveAll(p => pessoasToRemove.Select(a => a.PIN).Contains(p.PIN));

        return msgs;
    }
    /// <summary>
    /// Same fan-out as EnvioFacialAsync, but for schedules and holidays. acessos and feriados are
    /// shared by all tasks because they are only read.
    /// </summary>
    public async Task<ConcurrentDictionary<string, List<string>>> EnvioHorariosAsync(List<EquipamentoFacial> equipamentos, List<Acesso> acessos,
        List<Feriado> feriados, CancellationToken cancellationToken)
    {
        var tasks = new List<Task>();
        var concurrentResult = new ConcurrentDictionary<string, List<string>>();

        if (equipamentos == null)
        {
            equipamentos = await _equipamentoFacialRepository.GetAllAtivosAsync(cancellationToken);
        }

        if (equipamentos is null || equipamentos.Count == 0)
        {
            return concurrentResult;
        }

        foreach (var equipamento in equipamentos)
        {
            tasks.Add(Task.Run(async () => concurrentResult.TryAdd(equipamento.dsc_Facial,
                await EnvioHorariosThread(equipamento, acessos, feriados, cancellationToken)), cancellationToken));
        }

        await Task.WhenAll(tasks);
        return concurrentResult;
    }
    /// <summary>
    /// Only Dahua and UniwellDahua receive schedules; other types get an empty error list.
    /// </summary>
    private async Task<List<string>> EnvioHorariosThread(EquipamentoFacial equipamento, List<Acesso> acessos,
        List<Feriado> feriados, CancellationToken cancellationToken)
    {
        var erros = new List<string>();
        try
        {
            switch (equipamento.id_TipoFacial)
            {
                case (int)TipoFacialEnum.Dahua:
                    erros.AddRange(EnviarHorariosDeAcessoThread(equipamento, acessos, feriados));
                    break;
                case (int)TipoFacialEnum.UniwellDahua:
                    erros.AddRange(EnviarHorariosDeAcessoThread(equipamento, acessos, feriados));
                    break;
                default:
                    break;
            }
        }
        catch (Exception e)
        when (e.Message.Contains("A task was canceled") || e.Message.Contains("Nenhuma conexão pôde ser feita porque a máquina de destino as recusou ativamente"))
        {
            // A connection failure replaces any errors already collected with one offline message.
            // Unlike person sends, nothing is stored as pending.
            erros.Clear();
            erros.Add($"Não foi possivel estabelecer a comunicação com o leitor.");
            _logger.LogWarning($"O equipamento facial {equipamento.dsc_Facial} está offline");
        }
        catch (Exception e)
        {
            _logger.LogError(e.Message);
            _logger.LogError(e.StackTrace);
            erros.Add($"Erro: {e.Message}.");
        }

        return erros;
    }
    /// <summary>
    /// Unknown types, Intelbras included, are reported as off.
    /// </summary>
    public bool CheckIfEquipmentIsOff(EquipamentoFacial equipamento)
    {
        switch (equipamento.id_TipoFacial)
        {
            case (int)TipoFacialEnum.Dahua:
                return CheckIfEquipmentIsOffDahua(equipamento);
            case (int)TipoFacialEnum.Hikivision:
                return CheckIfEquipmentIsOffHikvision(equipamento);
            case (int)TipoFacialEnum.UniwellDahua:
                return CheckIfEquipmentIsOffDahua(equipamento);
            default:
                break;
        }
        return true;
    }
    /// <summary>
    /// Intelbras and unknown types return null.
    /// </summary>
    public object RecuperarLogsAcesso(EquipamentoFacial equipamento, string dataInicio, string dataFim)
    {
        switch (equipamento.id_TipoFacial)
        {
            case (int)TipoFacialEnum.Intelbras:
                break;
            case (int)TipoFacialEnum.Hikivision:
                return RecuperarLogsAcessoHikvision(equipamento, dataInicio, dataFim);
            case (int)TipoFacialEnum.Dahua:
                return RecuperarLogsAcessoDahua(equipamento, dataInicio, dataFim);
            case (int)TipoFacialEnum.UniwellDahua:
                return RecuperarLogsAcessoDahua(equipamento, dataInicio, dataFim);
            default:
                break;
        }
        return null;
    }
    /// <summary>
    /// Intelbras and unknown types report 0 people.
    /// </summary>
    public long PessoasCount(EquipamentoFacial equipamento)
    {
        switch (equipamento.id_TipoFacial)
        {
            case (int)TipoFacialEnum.Intelbras:
                break;
            case (int)TipoFacialEnum.Hikivision:
                return PessoasCountHikvision(equipamento);
            case (int)TipoFacialEnum.Dahua:
                return PessoasCountDahua(equipamento);
            case (int)TipoFacialEnum.UniwellDahua:
                return PessoasCountDahua(equipamento);
            default:
                break;
        }
        return 0;
    }
    /// <summary>
    /// Intelbras and unknown types return null; the vendor branches return anonymous objects
    /// holding users and fotos.
    /// </summary>
    public object ImportarPessoasFacial(EquipamentoFacial equipamento)
    {
        switch (equipamento.id_TipoFacial)
        {
            case (int)TipoFacialEnum.Intelbras:
                break;
            case (int)TipoFacialEnum.Hikivision:
                return ImportarPessoasFacialHikvision(equipamento);
            case (int)TipoFacialEnum.Dahua:
                return ImportarPessoasFacialDahua(equipamento);
            case (int)TipoFacialEnum.UniwellDahua:
                return ImportarPessoasFacialDahua(equipamento);
            default:
                break;
        }
        return null;
    }

    /// <summary>
    /// Used when the up-front offline check fails. The batch is stored as pending, and a single
    /// message with Error level is returned, while the exception path in EnvioFacialThread uses
    /// Warning.
    /// </summary>
    private async Task<List<Mensagens>> TratarTimeout(EquipamentoFacial equipamento, List<Pessoa> pessoas,
        TipoOperacaoFacialEnum operacao, CancellationToken cancellationToken)
    {
        //Se não conseguir comunicar com o dispositivo, acumula para envio posterior
        await _equipamentoFacialRepository.GravarPendenciasFacial(equipamento, pessoas, operacao, cancellationToken);
        return new List<Mensagens>()
        {
            new Mensagens()
            {
                Mensagem = $"Não foi possivel estabelecer a comunicação com o leitor.",
                Level = MensagemLevelEnum.Error
            }
        };
    }
    /// <summary>
    /// Any operation other than Insert is worded as an update. One log line is written per person
    /// still in the list.
    /// </summary>
    private void LogarInsertOuUpdate(EquipamentoFacial equipamento, List<Pessoa> pessoas, TipoOperacaoFacialEnum tipoOperacao)
    {
        var operacao = tipoOperacao == TipoOperacaoFacialEnum.Insert ? "enviada para " : "atualizada no ";

        _equipamentoFacialRepository.AddLogsOperacao(
            pessoas.Select(p => $"A pessoa com o PIN {p.PIN} foi {operacao} equipamento facial {equipamento.dsc_Facial}").ToList(),
            FuncoesEnum.Facial);
    }

    /// <summary>
    /// Applies reader settings in order and returns collected error strings. The first exception
    /// stops the remaining steps and adds its message.
    /// </summary>
    public List<string> EnviarConfiguracoesHikvision(EquipamentoFacial equipamento)
    {
        var erros = new List<string>();
        var integrationHV = new IntegrationHV.EntryPoint.IntegrationHV();
        var serverDataHV = PrepareHikVisionData(equipamento);

        try
        {
            // Events are pushed to dsc_ServidorEventos on port 16000. The reader's own dsc_URL
            // goes in the query string, so the event endpoint can tell which reader sent them.
            integrationHV.ConfigListeningMode(new EnableListeningMode()
            {
                IP = equipamento.dsc_ServidorEventos,
                URL = $"/Eventos/TratarEventosHikvision?ip={equipamento.dsc_URL}",
                Port = "16000"
            }, serverDataHV);

            integrationHV.SetDoorCfg(serverDataHV, new DoorConfigRequest {openDuration = equipamento.ind_TempoRele});

            // With an exactly empty series, only anti-sneak is set, on both the device and the
            // card reader, from the area's ind_AntiDuplaEntrada. The method then returns, skipping
            // remote check and swipe interval.
            if (equipamento.dsc_Series == "")
            {
                integrationHV.SetAntiSneakCfg(serverDataHV,
                    new AntiSneakCfgRequest { enable = equipamento.AreaEquipamentoFacial.Area.ind_AntiDuplaEntrada == 1 });

                integrationHV.CardReaderSetAntiSneakCfg(serverDataHV,
                    new AntiSneakCfgRequest { enable = equipamento.AreaEquipamentoFacial.Area.ind_AntiDuplaEntrada == 1 });

                return erros;
            }

            // Remote check is switched on or off from ind_ValidacaoOnline. An errorMsg of
            // "checkChannelType" is reported as a wrong series value, and the swipe interval is
            // still sent.
            if (integrationHV.EnableRemoteCheck(serverDataHV,
                    new EnableDesableRemoteCheck
                        { series = equipamento.dsc_Series, enable = equipamento.ind_ValidacaoOnline == 1 }).errorMsg ==
                "checkChannelType")
            {
                erros.Add("Não foi posivel habilitar o remote check pois o valor do parâmetro series está errado.");
            }

            integrationHV.SetCardReaderCfg(serverDataHV,
                new ConfigRequest { independSwipeIntervals = equipamento.ind_TempoRele });
        }
        catch (Exception e)
        {
            erros.Add(e.Message);
        }

        return erros;
    }
    /// <summary>
    /// Looks the reader up by IP through the cache (key "EquipamentoFacial_" plus IP, 30-minute
    /// lifetime) and clears the anti-sneak record for the PIN. An unknown IP returns null without
    /// contacting any reader.
    /// </summary>
    public async Task<object> LiberarAntiPassBackHikvision(string _ipFacial, string PIN, 
        CancellationToken cancellationToken)
    {
        var equipamentoFacial = await _cacheService.GetOrCreateAsync("EquipamentoFacial_" + _ipFacial,
            _equipamentoFacialRepository.GetByIPAsync, _ipFacial, TimeSpan.FromMinutes(30), 
            cancellationToken);

        if (equipamentoFacial is null)
        {
            return null;
        }

        var integrationHV = new IntegrationHV.EntryPoint.IntegrationHV();
        var serverDataHV = PrepareHikVisionData(equipamentoFacial);
        return integrationHV.ClearAntiSneakRecord(serverDataHV, new ClearRecordRequest()
        {
            PIN = PIN
        });
    }
    /// <summary>
    /// Answers a remote check with checkResult "success", passing serialNo through unchanged.
    /// </summary>
    public object LiberarAcessoHikvision(EquipamentoFacial equipamentoFacial, int serialNo)
    {
        return SendEventHikvision(equipamentoFacial,
            new SendEvent()
            {
                checkResult = "success",
                serialNo = serialNo,
                info = "Acesso autorizado"
            });
    }

    private bool CheckIfEquipmentIsOffHikvision(EquipamentoFacial equipamento)
    {
        var integrationHV = new IntegrationHV.EntryPoint.IntegrationHV();
        var serverDataHV = PrepareHikVisionData(equipamento);

        return integrationHV.CheckIfEquipmentIsOff(serverDataHV);
    }
    private object RecuperarLogsAcessoHikvision(EquipamentoFacial equipamento, string dataInicio, string dataFim)
    {
        var integrationHV = new IntegrationHV.EntryPoint.IntegrationHV();
        var serverDataHV = PrepareHikVisionData(equipamento);

        var logs = integrationHV.GetLogs(serverDataHV, dataInicio, dataFim);

        return logs;
    }
    private long PessoasCountHikvision(EquipamentoFacial equipamento)
    {
        var integrationHV = new IntegrationHV.EntryPoint.IntegrationHV();
        var serverDataHV = PrepareHikVisionData(equipamento);

        var response = integrationHV.UserInfoGetCount(serverDataHV);

        // Returns the userNumber field from the count response.
        return response.UserInfoCount.userNumber;
    }
    private IResponseStatus SendEventHikvision(EquipamentoFacial equipamento, SendEvent request)
    {
        var integrationHV = new IntegrationHV.EntryPoint.IntegrationHV();
        var serverDataHV = PrepareHikVisionData(equipamento);

        return integrationHV.SendEventRemoteCheck(serverDataHV, request);
    }

    private bool SendOpenCloseDoorHikvision(EquipamentoFacial equipamento, OpenCloseDoorRequest request)
    {
        var integrationHV = new IntegrationHV.EntryPoint.IntegrationHV();
        var serverDataHV = PrepareHikVisionData(equipamento);

        return integrationHV.OpenCloseDoor(request, serverDataHV);
    }
    private object ImportarPessoasFacialHikvision(EquipamentoFacial equipamento)
    {
        var integrationHV = new IntegrationHV.EntryPoint.IntegrationHV();
        var serverDataHV = PrepareHikVisionData(equipamento);

        var users = integrationHV.UserInfoGetAll(serverDataHV);

        // users.Count is passed to the face record search, so photos are fetched for as many
        // records as there are users.
        var fotos = integrationHV.FaceRecordSearchGetAll(serverDataHV, users.Count);

        return new { users, fotos };
    }
    /// <summary>
    /// Collects non-blank PINs into one multi-delete. With none left, it returns a new
    /// ResponseStatus and makes no device call.
    /// </summary>
    private IResponseStatus DeleteUserInfoHVMulti(in List<FacialCoreData> coreDatas,
        in HikVisionData serverData, in IntegrationHV.EntryPoint.IntegrationHV integrationHv)
    {
        var lstDelete = new List<EmployeeNo>();
        foreach (var person in coreDatas)
        {
            if (string.IsNullOrWhiteSpace(person.Pin)) continue;
            lstDelete.Add(new EmployeeNo()
            {
                employeeNo = person.Pin
            });
        }

        if (lstDelete.Count == 0)
        {
            return new ResponseStatus();
        }

        return integrationHv.UserInfoDeleteMulti(lstDelete, serverData);
    }
    private HikVisionData PrepareHikVisionData(EquipamentoFacial equipamentoFacial)
    {
        return new HikVisionData()
        {
            FacialUser = equipamentoFacial.dsc_User,
            FacialPassword = _criptografiaService.Descriptografar(equipamentoFacial.dsc_Senha),
            RequestURL = $"http://{equipamentoFacial.dsc_URL}",
            RequestPort = equipamentoFacial.dsc_Porta,
            Timeout = _APISettings.timeoutFacial,
        };
    }
    /// <summary>
    /// statusCode 1 counts as success and adds nothing. Every other status adds exactly one error
    /// message, which TratarRespostasHikVision and SobrescreverPessoasHikVision rely on to spot a
    /// new message by count.
    /// </summary>
    private void CheckResult(in IResponseStatus response, ref List<Mensagens> msgs, in FacialCoreData coreData)
    {
        if (response.statusCode == 1)
        {
            return;
        }

        // errorMsg "faceURL" or "PicFeaturePoints" produces the photo-failure text, which callers
        // match to queue the person for deletion. Any other code gets the generic message carrying
        // PIN, name and errorMsg.
        if (response.errorMsg == "faceURL" || response.errorMsg == "PicFeaturePoints")
        {
            msgs.Add(new Mensagens()
            {
                Mensagem = $"Falha ao adicionar a foto da pessoa com o pin {coreData.Pin}",
                Level = MensagemLevelEnum.Error
            });
        }
        else
        {
            msgs.Add(new Mensagens()
            {
                Mensagem =
                    $"Ocorreu um erro no processamento da carga do facial. Código - [{coreData.Pin}] nome - [{coreData.Nome}] Mensagem - [{response.errorMsg}]",
                Level = MensagemLevelEnum.Error
            });
        }
    }
    /// <summary>
    /// Builds the user, card and face records for one person; serverData is not read.
    /// </summary>
    private (UserInfoRecordRequest, CardInfoRecordRequest, FaceDataRecordRequest) PrepareFacialDataLoadHV(HikVisionData serverData, FacialCoreData coreData)
    {
        var userInfoRecordRequest = new UserInfoRecordRequest();
        // Validity runs from today at 00:00:00 to midnight on the same calendar day four years
        // later, both in local time.
        userInfoRecordRequest.UserInfo = new()
        {
            Valid = new Valid { enable = true, beginTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0).ToString("yyyy-MM-ddTHH:mm:ss"), endTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0).AddYears(4).ToString("yyyy-MM-ddTHH:mm:ss"), timeType = "local" },
            //Plano fixo 1.
            RightPlan = new List<RightPlan> { new RightPlan() { doorNo = 1, planTemplateNo = "1" } },
            employeeNo = coreData.Pin,
            name = coreData.Nome,
            userType = "normal",
            doorRight = "1",
        };

        // cardNo is the decimal dsc_Interno as stored, with no hex conversion as in the Dahua
        // branch. It is null for a person without an active card.
        var cardInfoRecordRequest = new CardInfoRecordRequest()
        {
            CardInfo = new CardInfo
            {
                addCard = true,
                cardNo = coreData.NumeroInternoCartao,
                employeeNo = coreData.Pin,
                deleteCard = false,
                cardType = "normalCard",
                leaderCard = string.Empty,
                checkCardNo = false,
                checkEmployeeNo = false
            },
        };

        // FPID is the PIN, which ties the face record to the user with the same employeeNo.
        var faceDataRecordRequest = new FaceDataRecordRequest()
        {
            faceLibType = "blackFD",
            FDID = "1", //Padrão 1
            FPID = coreData.Pin
        };

        return (userInfoRecordRequest, cardInfoRecordRequest, faceDataRecordRequest);
    }
    /// <summary>
    /// The clear-all result is not read, so this branch always returns no messages.
    /// </summary>
    private List<Mensagens> DeleteAllPessoasHikVision(EquipamentoFacial equipamento)
    {
        var integrationHV = new IntegrationHV.EntryPoint.IntegrationHV();
        var serverDataHV = PrepareHikVisionData(equipamento);

        integrationHV.UserInfoDeleteALL(serverDataHV);
        return new List<Mensagens>();
    }
    /// <summary>
    /// Sets the reader clock manually to the server's local time and time-zone display name.
    /// </summary>
    private void SetTimeHikVision(IntegrationHV.EntryPoint.IntegrationHV integrationHV, HikVisionData serverDataHV)
    {
        integrationHV.SetTime(new SetTimeRequest
        {
            timeMode = "manual",
            localTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
            timeZone = TimeZoneInfo.Local.DisplayName
        }, serverDataHV);
    }
    /// <summary>
    /// Deletes all given PINs in one call, ignoring the response. msgs arrives empty from
    /// ThreadHikVision, so the delete log is written on that path.
    /// </summary>
    private List<Mensagens> DeletePessoasHikVision(IntegrationHV.EntryPoint.IntegrationHV integrationHV, HikVisionData serverDataHV,
        EquipamentoFacial equipamento, List<Pessoa> pessoas, ref List<Mensagens> msgs)
    {
        var pessoasCore = new List<FacialCoreData>();

        foreach (var person in pessoas)
        {
            pessoasCore.Add(new FacialCoreData()
            {
                Pin = person.PIN
            });
        }

        if (pessoasCore.Count > 0)
        {
            DeleteUserInfoHVMulti(in pessoasCore, in serverDataHV, in integrationHV);
        }

        if (msgs.Count == 0)
        {
            LogarDeletes(equipamento, pessoas);
        }

        return msgs;
    }
    /// <summary>
    /// First pass: for Insert, delete batch members already on the reader, then bulk-load everyone.
    /// Refused PINs are deleted, and PINs the reader reported as existing are deleted and loaded
    /// again through SobrescreverPessoasHikVision.
    /// </summary>
    private void EnvioHikVision(IntegrationHV.EntryPoint.IntegrationHV integrationHV, HikVisionData serverDataHV, TipoOperacaoFacialEnum operacao,
        List<Pessoa> pessoas, ref List<string> pessoasEquipamento, ref List<PessoaData> PessoasData, ref List<FacialCoreData> PessoasDeleteCore,
        ref List<PessoaData> PessoasSobrescrever, ref List<Mensagens> msgs)
    {
        IList<ResponseStatus> responses;

        //O código do pessoa é um ID único, QUALQUER pessoa que já tenha o código da pessoa cadastrada
        //deve ser deletada
        if (operacao == TipoOperacaoFacialEnum.Insert && pessoasEquipamento.Count > 0)
        {
            // Batch members whose PIN is in pessoasEquipamento are removed before the bulk load.
            var pessoasCoreInsert = new List<FacialCoreData>();
            foreach (var p in pessoas)
            {
                // This value is unused; it is null if the person has no active card.
                var card = (p.Cartoes.Where(i => i.ind_Ativo.HasValue && i.ind_Ativo.Value == 1)).FirstOrDefault()?.dsc_Interno;
                if (pessoasEquipamento.Contains(p.PIN))
                {
                    pessoasCoreInsert.Add(new FacialCoreData()
                    {
                        Pin = p.PIN,
                    });
                }
            }

            if (pessoasCoreInsert.Count > 0)
            {
                DeleteUserInfoHVMulti(in pessoasCoreInsert, in serverDataHV, in integrationHV);
            }
        }

        foreach (var person in pessoas)
        {
            // A person with no active card is sent without a card number; Fotos.First() below
            // requires at least one photo.
            var numeroCartao = (person.Cartoes.Where(i => i.ind_Ativo.HasValue && i.ind_Ativo.Value == 1)).FirstOrDefault()?.dsc_Interno;
            var coreData = new FacialCoreData()
            {
                Pin = person.PIN,
                Nome = person.dsc_Nome,
                Foto = ConverterFotoParaBase64(person.Fotos.First(), _APISettings.fotoLarguraPixels, _APISettings.fotoAlturaPixels),
                NumeroInternoCartao = numeroCartao
            };

            // Each person's three records plus the base64 photo go into PessoasData, which
            // TratarRespostasHikVision later searches by employeeNo.
            var dataLoadData = PrepareFacialDataLoadHV(serverDataHV, coreData);

            PessoasData.Add(new PessoaData
            {
                UserInfo = dataLoadData.Item1,
                CardInfo = dataLoadData.Item2,
                FaceInfo = dataLoadData.Item3,
                FotoBase64 = coreData.Foto
            });
        }

        // All people go out in one CargaMassa call, and only the returned responses are inspected
        // afterwards.
        responses = integrationHV.CargaMassa(new CargaMassaRequest()
        {
            pessoas = PessoasData
        }, serverDataHV);

        TratarRespostasHikVision(responses, pessoas, ref PessoasData, ref PessoasDeleteCore,
            ref PessoasSobrescrever, ref msgs, serverDataHV);

        // This delete runs before the overwrite pass, so PINs reported as existing are free again
        // when SobrescreverPessoasHikVision resends them. Clearing the list leaves it for failures
        // from the second pass.
        if (PessoasDeleteCore != null && PessoasDeleteCore.Count > 0)
        {
            DeleteUserInfoHVMulti(in PessoasDeleteCore, in serverDataHV, in integrationHV);
            PessoasDeleteCore.Clear();
        }

        SobrescreverPessoasHikVision(responses, pessoas, ref PessoasDeleteCore, ref PessoasSobrescrever,
            ref msgs, serverDataHV, integrationHV);
    }
    /// <summary>
    /// Sorts bulk-load responses: existing-user codes go to both the delete queue and the overwrite
    /// list, and photo failures go only to the delete queue. Card number and photo are recovered
    /// from PessoasData by employeeNo.
    /// </summary>
    private void TratarRespostasHikVision(IList<ResponseStatus> responses, List<Pessoa> pessoas, ref List<PessoaData> PessoasData, ref List<FacialCoreData> PessoasDeleteCore,
    ref List<PessoaData> PessoasSobrescrever, ref List<Mensagens> msgs, HikVisionData serverDataHV)
    {
        if (responses != null)
        {
            foreach (var response in responses)
            {
                // Identificador is the employeeNo sent, which is the person's PIN.
                var coreData = new FacialCoreData()
                {
                    Pin = response.Identificador,
                    NumeroInternoCartao = PessoasData.Where(p => p.UserInfo.UserInfo.employeeNo == response.Identificador)
                        .Select(p => p.CardInfo.CardInfo.cardNo).FirstOrDefault()
                };

                // The overwrite entry is rebuilt from the stored photo and card plus the name
                // taken from pessoas, since the response carries only the identifier.
                if (response.errorMsg == "checkEmployeeNo" || response.errorMsg == "checkUser")//Código da pessoa já cadastrado
                {
                    coreData.Foto = PessoasData.Where(p => p.UserInfo.UserInfo.employeeNo == response.Identificador)
                        .Select(p => p.FotoBase64).FirstOrDefault();

                    coreData.Nome = pessoas.Where(p => p.PIN == response.Identificador).Select(p => p.dsc_Nome).FirstOrDefault();

                    // Queued for deletion first, so EnvioHikVision removes the existing record
                    // before the resend.
                    PessoasDeleteCore.Add(coreData);

                    var dataLoadData = PrepareFacialDataLoadHV(serverDataHV, coreData);

                    PessoasSobrescrever.Add(new PessoaData
                        {
                            UserInfo = dataLoadData.Item1,
                            CardInfo = dataLoadData.Item2,
                            FaceInfo = dataLoadData.Item3,
                            FotoBase64 = coreData.Foto,
                        });
                }
                else
                {
                    // The count taken before CheckResult lets the check below look only at a
                    // message added for this response.
                    var totalMsgs = msgs.Count;
                    CheckResult(response, ref msgs, in coreData);
                    // CheckResult adds a message only when the status is not 1, so only a message
                    // added for this response is checked. The "Falha ao adicionar a foto" text is
                    // the only link between the message and the delete queue, so both places must
                    // change together.
                    if (msgs.Count > totalMsgs && msgs.Last().Mensagem.Contains("Falha ao adicionar a foto"))
                    {
                        PessoasDeleteCore.Add(coreData);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Second pass: resends the people reported as existing and queues the ones whose photo is
    /// refused again. ThreadHikVision deletes that queue afterwards.
    /// </summary>
    private void SobrescreverPessoasHikVision(IList<ResponseStatus> responses, List<Pessoa> pessoas,
        ref List<FacialCoreData> PessoasDeleteCore, ref List<PessoaData> PessoasSobrescrever, ref List<Mensagens> msgs,
        HikVisionData serverDataHV, IntegrationHV.EntryPoint.IntegrationHV integrationHV)
    {
        if (PessoasSobrescrever.Count > 0)
        {
            // Reassigning responses changes only the local parameter; the caller's first-pass
            // responses stay as they were.
            responses = integrationHV.CargaMassa(new CargaMassaRequest()
            {
                pessoas = PessoasSobrescrever
            }, serverDataHV);

            foreach (var response in responses)
            {
                // Identificador is the employeeNo sent, which is the person's PIN.
                var coreData = new FacialCoreData()
                {
                    Pin = response.Identificador,
                    NumeroInternoCartao = PessoasSobrescrever.Where(p => p.UserInfo.UserInfo.employeeNo == response.Identificador)
                        .Select(p => p.CardInfo.CardInfo.cardNo).FirstOrDefault()
                };

                // The same count-and-match check as in TratarRespostasHikVision, so a second photo
                // refusal leads to deletion instead of a half-loaded user.
                var totalMsgs = msgs.Count;
                CheckResult(response, ref msgs, in coreData);
                if (msgs.Count > totalMsgs && msgs.Last().Mensagem.Contains("Falha ao adicionar a foto"))
                {
                    PessoasDeleteCore.Add(coreData);
                }
            }
        }
    }
    /// <summary>
    /// Order of steps: offline check, optional clock set, then either delete, or the user listing
    /// (Insert only), bulk load, cleanup of refused photos and the operation log.
    /// </summary>
    private async Task<List<Mensagens>> ThreadHikVision(EquipamentoFacial equipamento, List<Pessoa> pessoas,
        TipoOperacaoFacialEnum operacao, CancellationToken cancellationToken)
    {
        var msgs = new List<Mensagens>();
        var PessoasData = new List<PessoaData>();
        var PessoasSobrescrever = new List<PessoaData>();
        var PessoasDeleteCore = new List<FacialCoreData>();
        var pessoasEquipamento = new List<string>();

        var integrationHV = new IntegrationHV.EntryPoint.IntegrationHV();
        var serverDataHV = PrepareHikVisionData(equipamento);

        // When the reader does not answer, the batch is stored as pending and no people request is
        // made.
        if (integrationHV.CheckIfEquipmentIsOff(serverDataHV))
        {
            return await TratarTimeout(equipamento, pessoas, operacao, cancellationToken);
        }

        // The clock is set only when hikivisionEnviarHora is on. Dahua readers get their clock set
        // unconditionally.
        if (_APISettings.hikivisionEnviarHora)
        {
            SetTimeHikVision(integrationHV, serverDataHV);
        }

        // Delete returns right after the multi-delete, without the insert/update log.
        if (operacao == TipoOperacaoFacialEnum.Delete)
        {
            return DeletePessoasHikVision(integrationHV, serverDataHV, equipamento, pessoas, ref msgs);
        }

        // Only Insert lists the reader's users. For other operations pessoasEquipamento stays
        // empty, so EnvioHikVision skips its pre-delete.
        if (operacao == TipoOperacaoFacialEnum.Insert)
        {
            //O código do pessoa é um ID único, QUALQUER pessoa que já tenha o código da pessoa cadastrada
            //deve ser deletada
            pessoasEquipamento = integrationHV.UserInfoGetAll(serverDataHV).Select(p => p.employeeNo).ToList();
        }

        EnvioHikVision(integrationHV, serverDataHV, operacao, pessoas, ref pessoasEquipamento, ref PessoasData,
            ref PessoasDeleteCore, ref PessoasSobrescrever, ref msgs);

        // Deletes the people whose photo failed in the overwrite pass, the only entries still
        // queued after EnvioHikVision.
        if (PessoasDeleteCore != null && PessoasDeleteCore.Count > 0)
        {
            DeleteUserInfoHVMulti(in PessoasDeleteCore, in serverDataHV, in integrationHV);
            PessoasDeleteCore.Clear();
        }

        // Every person in the batch is logged here, including those whose load failed and who were
        // deleted from the reader.
        LogarInsertOuUpdate(equipamento, pessoas, operacao);

        return msgs;
    }
}
