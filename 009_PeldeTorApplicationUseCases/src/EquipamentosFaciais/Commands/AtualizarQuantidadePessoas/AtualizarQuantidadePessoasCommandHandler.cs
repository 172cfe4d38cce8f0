/*
 * Handles the people-count command in two steps: it loads the equipment by IP, then passes the
 * count to the repository. If no equipment matches the IP, it returns a 404 result and makes no
 * update.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.AtualizarQuantidadePessoas
{
    internal class AtualizarQuantidadePessoasCommandHandler : BaseHandler,
        ICommandHandler<AtualizarQuantidadePessoasCommand>
    {
         private readonly IEquipamentoFacialRepository _equipamentoFacialRepository;
        public AtualizarQuantidadePessoasCommandHandler(IEquipamentoFacialRepository equipamentoFacialRepository)
        {
            _equipamentoFacialRepository = equipamentoFacialRepository;
        }
        public async Task<Result> Handle(AtualizarQuantidadePessoasCommand request, CancellationToken cancellationToken)
        {
            // The result of this lookup picks between the 404 path and the update path.
            EquipamentoFacial movimentacao = await _equipamentoFacialRepository.GetByIPAsync(request.IP, cancellationToken);

            if (movimentacao == null)
            {
                Result.Sucesso = false;
                Result.StatusCode = 404;
                return Result;
            }
               
            // Identifies the equipment by its stored description (dsc_Facial), not by the IP from
            // the request.
            _equipamentoFacialRepository.EquipamentoQuantidadePessoas(movimentacao.dsc_Facial, request.Quantidade);

            // Sets success on the Result inherited from BaseHandler and returns that same object.
            Result.Sucesso = true;
            Result.StatusCode = 200;
            return Result;
        }
    }
}
