/*
 * Handles Hikvision access-control events. Handle defers to the base handler, and
 * IdentificarEventoAsync parses one raw JSON event and dispatches on its subEventType. On devices
 * with online validation, the base helpers build the reply in Result.Dados and the device is
 * released on success. Otherwise the person and card are checked locally, and passages or denials
 * are recorded. A static map from PIN to device URL, shared by every handler instance, carries
 * anti-passback state across requests. GetPessoaOrError and ValidarEvento supply the person lookup
 * used by the local branches.
 */
using FluentValidation;
using MediatR;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Acessos.Commands.TratarAcessoDahua;
using PeldeTor.Domain.DomainMessages.Acesso;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.EventoFacial;
using PeldeTor.Domain.Models.EventoFacial.Hikvision;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Acessos.Commands.TratarEventosHikvision
{
    internal class TratarEventosHikvisionCommandHandler : TratarEventosBaseHandler<TratarEventosHikvisionCommand, EventoResponseHikvision>
    {
        public TratarEventosHikvisionCommandHandler(
            ILogAcessoRepository logAcessoRepository,
            ISessionService sessionService,
            IEquipamentoFacialRepository equipamentoFacialRepository,
            ILogger<TratarEventosDahuaCommandHandler> logger,
            IPessoasRepository pessoasRepository,
            ICacheService cacheService,
            IFeriadosRepository feriadosRepository,
            IAppSettingsService appSettingsService,
            IFacialService facialService,
            ILicenciamentoRepository licenciamentoRepository,
            ICartoesRepository cartoesRepository)
            : base(logAcessoRepository, sessionService, equipamentoFacialRepository, logger, pessoasRepository, cacheService, feriadosRepository, appSettingsService, facialService, licenciamentoRepository, cartoesRepository)
        {
        }

        /// <summary>
        /// Adds no behaviour of its own over the base handler.
        /// </summary>
        public override async Task<Result<EventoResponseHikvision>> Handle(TratarEventosHikvisionCommand request, CancellationToken cancellationToken) 
            => await base.Handle(request, cancellationToken);

        /// <summary>
        /// Wraps the shared validation result in the Hikvision reply type, which the anti-passback
        /// branch stores in Result.Dados.
        /// </summary>
        protected override EventoResponseHikvision ToResponse(ValidacaoAcessoResponse validacaoBase) => new(validacaoBase);

        /// <summary>
        /// Deserialization, lookup or release failures are logged and answered with an
        /// invalid-event reply.
        /// </summary>
        protected override async Task IdentificarEventoAsync(EquipamentoFacial equipamentoFacial, string evento, CancellationToken cancellationToken)
        {
            try
            {
                var json = JsonConvert.DeserializeObject<EventoHikvision>(evento);

                // DeserializeObject yields null for input such as the JSON literal null. That case
                // is answered as an invalid event before any device or repository call. Any
                // subEventType not matched below leaves Result.Dados as it was.
                if (json == null)
                {
                    Result.Dados = new()
                    {
                        auth = false,
                        message = ValidacaoAcesso.EventoInvalido
                    };
                    return;
                }

                // Cartão Autorizado
                if (json.AccessControllerEvent.subEventType == 75)
                {
                    // A value of 1 means the reply is built by TratarAccessControlEventAsync. Any
                    // other value takes the local card-check path.
                    if (equipamentoFacial.ind_ValidacaoOnline == 1)
                    {
                        Result.Dados = await TratarAccessControlEventAsync(equipamentoFacial, json.AccessControllerEvent, cancellationToken);

                        // The device is released only when that reply authorizes, identified by
                        // the event's serialNo.
                        if (Result.Dados.auth)
                            _facialService.LiberarAcessoHikvision(equipamentoFacial, json.AccessControllerEvent.serialNo);
                    }
                    else
                    {
                        var pessoa = await ValidarEvento(json.AccessControllerEvent, equipamentoFacial, cancellationToken);

                        if (pessoa is not null)
                        {
                            // A passage is recorded only for a person who was found and passed the
                            // card check.
                            await RegistrarPassagem(pessoa, equipamentoFacial, cancellationToken);

                            if (equipamentoFacial.dsc_Series == "" && equipamentoFacial.AreaEquipamentoFacial.Area.ind_AntiDuplaEntrada == 1)
                                await TratarAntiPassBack(pessoa.PIN, equipamentoFacial.dsc_URL, cancellationToken);
                        }
                    }
                }

                // Cartão Não Autorizado
                else if (json.AccessControllerEvent.subEventType == 76)
                {
                    // Any value other than 1 enters here, so a value of 2 logs a denial but would
                    // not enter the anti-passback branch below, which requires exactly 0.
                    if (equipamentoFacial.ind_ValidacaoOnline != 1)
                    {
                        var pessoa = await ValidarEvento(json.AccessControllerEvent, equipamentoFacial, cancellationToken);

                        // The denial is recorded, but Result.Dados is not changed in this branch.
                        if (pessoa is not null)
                            await RetornarEntradaNegada(pessoa, equipamentoFacial.AreaEquipamentoFacial.id_Area, equipamentoFacial.AreaEquipamentoFacial.id_Facial, cancellationToken);
                    }
                }

                // Status da Porta
                else if (json.AccessControllerEvent.subEventType == 25)
                {
                    // Door status is answered only for devices with online validation; otherwise
                    // nothing is set.
                    if (equipamentoFacial.ind_ValidacaoOnline == 1)
                        Result.Dados = await TratarDoorStatusAsync(equipamentoFacial, cancellationToken);
                }

                // Anti-PassBack
                else if (json.AccessControllerEvent.subEventType == 10)
                {
                    if (equipamentoFacial.ind_ValidacaoOnline == 0)
                    {
                        var pessoa = await ValidarEvento(json.AccessControllerEvent, equipamentoFacial, cancellationToken);

                        if (pessoa is not null)
                            Result.Dados = ToResponse(await RetornarReentradaNegada(pessoa, equipamentoFacial, cancellationToken));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from parsing, lookups or device calls ends here, so this method
                // answers with an invalid-event reply instead of throwing.
                _logger.LogError(ex, "Erro ao tratar evento Hikvision.");
                Result.Dados = new()
                {
                    auth = false,
                    message = ValidacaoAcesso.EventoInvalido
                };
            }
        }

        protected override async Task<Tuple<Pessoa, ValidacaoAcessoResponse>> GetPessoaOrError(object evento, CancellationToken cancellationToken)
        {
            // A null event returns no person, plus an invalid-event response as the error.
            if (evento is null)
                return new(null, new ValidacaoAcessoResponse() { liberado = false, mensagem = ValidacaoAcesso.EventoInvalido });

            // The event arrives as object, so dynamic binding reads employeeNoString at runtime.
            dynamic accessControlEvent = evento;

            var pessoa = await _pessoasRepository.GetByIdAsync(accessControlEvent.employeeNoString, cancellationToken);

            // The error slot is null on this path, so the person being null is the only sign of a
            // failed lookup.
            return new Tuple<Pessoa, ValidacaoAcessoResponse>(pessoa, null);
        }

        private async Task<Pessoa> ValidarEvento(AccessControlEventHikvision accessControlEvent, EquipamentoFacial equipamentoFacial, CancellationToken cancellationToken)
        {
            // The error part is discarded. Callers see either the person or null.
            var (pessoa, erro) = await GetPessoaOrError(accessControlEvent, cancellationToken);

            // A null result from ValidarCartoes counts as passing, and any other result drops the
            // person.
            if (pessoa is not null)
                if (await ValidarCartoes(equipamentoFacial, pessoa, cancellationToken) is null)
                    return pessoa;

            return null;
        }

        private async Task TratarAntiPassBack(string PIN, string facialIP, CancellationToken cancellationToken)
        {
            // Example: PIN "123" seen first at device A removes nothing and stores A. Seen next at
            // B, it removes A, calls LiberarAntiPassBackHikvision for A, then stores B.
            _passBackList.TryRemove(PIN, out var ex);

            if (ex is not null)
                await _facialService.LiberarAntiPassBackHikvision(ex, PIN, cancellationToken);

            _passBackList.TryAdd(PIN, facialIP);
        }

        /// <summary>
        /// Static, so the map is shared by all handler instances and kept for the life of the
        /// process. ConcurrentDictionary allows concurrent requests to touch it.
        /// </summary>
        private static ConcurrentDictionary<string, string> _passBackList = new();
    }
}
