/*
 * Loads the EquipamentoFacial named by id_Facial, calls LigarRele or DesligarRele on
 * IFacialService, and turns the untyped answer into a Result with status 404, 400 or 200. Result
 * and AddError come from BaseHandler, and every path sets Sucesso and StatusCode before returning
 * Result.
 */
using System;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Facial;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.LigarDesligarRele
{
    internal class LigarDesligarReleCommandHandler : BaseHandler, ICommandHandler<LigarDesligarReleCommand>
    {
        private IFacialService _facialService;
        private IEquipamentoFacialRepository _equipamentoFacialRepository;

        public LigarDesligarReleCommandHandler(IFacialService facialService, IEquipamentoFacialRepository equipamentoFacialRepository)
        {
            _facialService = facialService;
            _equipamentoFacialRepository = equipamentoFacialRepository;
        }

        public async Task<Result> Handle(LigarDesligarReleCommand request, CancellationToken cancellationToken)
        {
            // A missing device stops here, before any service call is made.
            EquipamentoFacial? equipamento = await _equipamentoFacialRepository.GetByIdAsync(request.id_Facial, cancellationToken);

            if (equipamento == null)
            {
                AddError(FacialErrors.FacialNaoEncontrado(request.id_Facial));
                Result.Sucesso = false;
                Result.StatusCode = 404;
                return Result;
            }

            // The answer is kept as object because the services return different shapes, so
            // success is decided by inspecting it below.
            object resposta = request.Ligar ? _facialService.LigarRele(equipamento) : _facialService.DesligarRele(equipamento);

            // Hikvision answers false when the device refuses or can't be reached, Dahua the HTTP
            // status (0 when it can't be reached).
            if (resposta is false || resposta?.GetType().GetProperty("Code")?.GetValue(resposta) is short codigo && codigo != 200)
            {
                // The failure is reported with a warning message, but the Result is still marked
                // failed with status 400.
                AddError(Domain.DomainMessages.Warnings.FacialWarnings.LeitorOfflineInformacoesNaoEnviadas());
                Result.Sucesso = false;
                Result.StatusCode = 400;
                return Result;
            }

            Result.Sucesso = true;
            Result.StatusCode = 200;
            return Result;
        }
    }
}
