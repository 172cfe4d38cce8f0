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
    /// <summary>
    /// Switches the relay of an existing device. The permission check happens in the validator.
    /// </summary>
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
            EquipamentoFacial? equipamento = await _equipamentoFacialRepository.GetByIdAsync(request.id_Facial, cancellationToken);

            // An unknown id returns 404 and nothing is sent to the device.
            if (equipamento == null)
            {
                AddError(FacialErrors.FacialNaoEncontrado(request.id_Facial));
                Result.Sucesso = false;
                Result.StatusCode = 404;
                return Result;
            }

            // The relay call is not awaited, and nothing it reports is checked, so the result is
            // 200 whatever the device does.
            if (request.Ligar)
                _facialService.LigarRele(equipamento);
            else
                _facialService.DesligarRele(equipamento);

            Result.Sucesso = true;
            Result.StatusCode = 200;
            return Result;
        }
    }
}
