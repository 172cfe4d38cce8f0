/*
 * Pushes access schedules to facial equipment. Handle resolves the target equipment and accesses
 * from the request IDs, or loads all active equipment or all accesses when a list is empty. It
 * fails with 400 if either set comes out empty. Otherwise it passes both sets, together with the
 * active holidays, to IFacialService.EnvioHorariosAsync. Each string the service returns, grouped
 * under a key, is added to the shared Result through AddError, and the success flag and status
 * code are derived from the resulting messages.
 */
using MediatR;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Errors.Acessos;
using PeldeTor.Domain.DomainMessages.Errors.Facial;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.EnviarHorariosDeAcesso
{
    internal class EnviarHorariosDeAcessoCommandHandler : BaseHandler, ICommandHandler<EnviarHorariosDeAcessoCommand>
    {
        private IEquipamentoFacialRepository _equipamentoFacialRepository;
        private IFacialService _facialService;
        private IAcessosRepository _accessosRepository;
        private IFeriadosRepository _feriadosRepository;

        public EnviarHorariosDeAcessoCommandHandler(IEquipamentoFacialRepository equipamentoFacialRepository, IFacialService facialService, IAcessosRepository accessosRepository, IFeriadosRepository feriadosRepository)
        {
            _equipamentoFacialRepository = equipamentoFacialRepository;
            _facialService = facialService;
            _accessosRepository = accessosRepository;
            _feriadosRepository = feriadosRepository;
        }

        public async Task<Result> Handle(EnviarHorariosDeAcessoCommand request, CancellationToken cancellationToken)
        {
            List<EquipamentoFacial> equipamentos;
            if (request.equipamentos.Count == 0)
            {
                equipamentos = await _equipamentoFacialRepository.GetAllAtivosAsync(cancellationToken);

            }
            else
            {
                equipamentos = await _equipamentoFacialRepository.GetByIDsAsync(request.equipamentos, cancellationToken);
            }

            // The same NenhumFacialAtivo error is used whether the lookup was for all active
            // equipment or for specific IDs that matched nothing.
            if (equipamentos.Count == 0)
            {
                return NenhumEquipamentoEncontrado();
            }

            List<Acesso> acessos;
            if (request.acessos.Count == 0)
            {
                acessos = await _accessosRepository.GetAllAsync(cancellationToken);
            }
            else
            {
                acessos = await _accessosRepository.GetByIDsAsync(request.acessos, cancellationToken);
            }

            if (acessos.Count == 0)
            {
                return NenhumAcessoEncontrado();
            }
            // Holidays are loaded only after both sets are confirmed non-empty, and are passed
            // whole to the service.
            var feriados = await _feriadosRepository.GetAllAtivosAsync(cancellationToken);

            ConcurrentDictionary<string, List<string>> response = await _facialService
                .EnvioHorariosAsync(equipamentos, acessos, feriados, cancellationToken);

            AddMensagens(response);
            Result.Sucesso = !Result.Mensagens
                .Where(m => m.Level == Domain.Enums.MensagemLevelEnum.Error)
                .Any();
            // Status is 400 when any message has Error level, 204 when there are no messages, and
            // 200 otherwise; for example, an empty service response gives 204.
            Result.StatusCode = !Result.Sucesso ?
                StatusCodes.Status400BadRequest : Result.Mensagens.Count == 0 ?
                            StatusCodes.Status204NoContent : StatusCodes.Status200OK;
            return Result;
        }

        private Result NenhumEquipamentoEncontrado()
        {
            AddError(FacialErrors.NenhumFacialAtivo());
            Result.Sucesso = false;
            Result.StatusCode = StatusCodes.Status400BadRequest;
            return Result;
        }

        private Result NenhumAcessoEncontrado()
        {
            AddError(AcessosErrors.NenhumAcessoCadastrado());
            Result.Sucesso = false;
            Result.StatusCode = StatusCodes.Status400BadRequest;
            return Result;
        }

        private void AddMensagens(ConcurrentDictionary<string, List<string>> response)
        {
            foreach (var key in response)
            {
                foreach (string value in key.Value)
                {
                    // Each value becomes one message prefixed with its key in brackets; a key K
                    // with values a and b yields "[K] a" and "[K] b".
                    AddError(string.Format("[{0}] {1}", key.Key, value));
                }
            }
        }
    }
}
