/*
 * Handles event posts from Dahua facial devices by plugging JSON parsing into the shared
 * event-handling base. IdentificarEventoAsync reads the batch and checks each event. For each
 * AccessControl or DoorStatus event with a Pulse action, it hands the nested data to the matching
 * routine and stores that routine's response in Result.Dados. GetPessoaOrError is the hook that
 * finds who is entering or returns a ready answer, and ToResponse wraps the base verdict in the
 * Dahua response shape.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Acesso;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums.FacialDahua;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.EventoFacial;
using PeldeTor.Domain.Models.EventoFacial.Dahua;
using PeldeTor.Domain.Models.EventoFacial.Dahua.AccessControl;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Acessos.Commands.TratarAcessoDahua
{
    public class TratarEventosDahuaCommandHandler : TratarEventosBaseHandler<TratarEventosDahuaCommand, EventoResponseDahua>
    {
        public TratarEventosDahuaCommandHandler(ILogAcessoRepository logAcessoRepository, ISessionService sessionService, IEquipamentoFacialRepository equipamentoFacialRepository, ILogger<TratarEventosDahuaCommandHandler> logger, IPessoasRepository pessoasRepository, ICacheService cacheService, IFeriadosRepository feriadosRepository, IAppSettingsService appSettingsService, IFacialService facialService, ILicenciamentoRepository licenciamentoRepository, ICartoesRepository cartoesRepository) : base(logAcessoRepository, sessionService, equipamentoFacialRepository, logger, pessoasRepository, cacheService, feriadosRepository, appSettingsService, facialService, licenciamentoRepository, cartoesRepository)
        { }

        /// <summary>
        /// Adds nothing to the base flow; it only fixes the concrete command and response types.
        /// </summary>
        public override async Task<Result<EventoResponseDahua>> Handle(TratarEventosDahuaCommand request, CancellationToken cancellationToken)
        {
            return await base.Handle(request, cancellationToken);
        }

        protected override EventoResponseDahua ToResponse(ValidacaoAcessoResponse validacaoBase)
        {
            return new EventoResponseDahua(validacaoBase);
        }

        protected override async Task IdentificarEventoAsync(EquipamentoFacial equipamentoFacial, string eventos, CancellationToken cancellationToken)
        {
            // A null result, which Json.NET returns for input such as the literal null, produces a
            // not-authorized reply with code 200 and the invalid-event message instead of an
            // exception.
            var evento = JsonConvert.DeserializeObject<EventoDahua>(eventos);
            if (evento == null)
            {
                Result.Dados = new EventoResponseDahua
                {
                    code = "200",
                    auth = "false",
                    message = ValidacaoAcesso.EventoInvalido
                };
                return;
            }

            // Events are handled in order, and each matching one overwrites Result.Dados. With two
            // Pulse events in one batch, only the second one's response survives; events with
            // other codes or actions leave it unchanged.
            foreach (var data in evento.Events)
            {
                //Caso o evento seja de acesso
                if (data.Code == EventosDahuaEnum.AccessControl.ToString())
                {
                    if (data.Action == ActionEnum.Pulse.ToString())
                    {
                        Result.Dados = await TratarAccessControlEventAsync(equipamentoFacial, data.Data, cancellationToken);
                    }
                }

                //Caso o evento seja de status da porta
                if (data.Code == EventosDahuaEnum.DoorStatus.ToString())
                {
                    if (data.Action == ActionEnum.Pulse.ToString())
                    {
                        Result.Dados = await TratarDoorStatusAsync(equipamentoFacial, data.Data, cancellationToken);
                    }
                }
            }
        }
        protected override async Task<Tuple<Pessoa, ValidacaoAcessoResponse>> GetPessoaOrError(object evento, CancellationToken cancellationToken)
        {
            // The nested data arrives as object, so it is turned into text with ToString and
            // parsed again as an AccessControlEvent.
            var accessControlEvent = JsonConvert.DeserializeObject<AccessControlEvent>(evento.ToString());
            if (accessControlEvent == null)
            {
                // The early exits return no person and a ready verdict, while the final case
                // returns the looked-up person with no verdict.
                return new Tuple<Pessoa, ValidacaoAcessoResponse>(null, new ValidacaoAcessoResponse
                {
                    liberado = false,
                    mensagem = ValidacaoAcesso.EventoInvalido
                });
            }

            if (accessControlEvent.Method == 5) //Apenas para o caso de método de acesso por botoeira
            {
                return new Tuple<Pessoa, ValidacaoAcessoResponse>(null, new ValidacaoAcessoResponse
                {
                    liberado = true,
                    mensagem = ValidacaoAcesso.LiberacaoPorBotoeira
                });
            }

            // The lookup uses UserID from the event and the repository variant without a photo.
            return new Tuple<Pessoa, ValidacaoAcessoResponse>(await _pessoasRepository.GetByIdSemFotoAsync(accessControlEvent.UserID, cancellationToken), null);
        }

        /// <summary>
        /// Returns true only when Status equals "Open" exactly, case-sensitive. A failed parse or
        /// any other value, such as "open" or "Close", gives false.
        /// </summary>
        private bool GetStatusOrError(object evento)
        {
            var doorStatus = JsonConvert.DeserializeObject<DoorStatus>(evento.ToString());
            if (doorStatus == null)
            {
                return false;
            }
            return doorStatus.Status == "Open";
        }

        private async Task<EventoResponseDahua> TratarDoorStatusAsync(EquipamentoFacial equipamentoFacial, object evento, CancellationToken cancellationToken)
        {
            if (GetStatusOrError(evento))
            {
                // An open door goes to the other TratarDoorStatusAsync overload, which takes no
                // event data.
                return await TratarDoorStatusAsync(equipamentoFacial, cancellationToken);
            }
            else
            {
                // Any status other than open answers not authorized, with code 200 and an empty
                // message.
                return new EventoResponseDahua
                {
                    code = "200",
                    auth = "false",
                    message = ""
                };
            }
        }
    }
}
