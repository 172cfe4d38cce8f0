/*
 * Deletes a vehicle through the shared delete base handler, which gets the not-found error for
 * missing IDs. On success, it writes an operation log entry under the vehicles function.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Errors.Veiculos;
using PeldeTor.Domain.DomainMessages.LogOperacao.Veiculos;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Veiculos.Commands.DeletarVeiculo;

internal class DeletarVeiculoCommandHandler : DeleteHandler<Veiculo, DeletarVeiculoCommand, IVeiculosRepository>
{
    public DeletarVeiculoCommandHandler(IVeiculosRepository repository) : base(repository, VeiculosErrors.VeiculoNaoEncontrado)
    {
    }

    public override async Task<Result> Handle(DeletarVeiculoCommand request, CancellationToken cancellationToken)
    {
        var result = await base.Handle(request, cancellationToken);
        if (result.Sucesso)
        {
            // The non-generic Result carries no entity here, so the log uses request.ID.
            _repository.AddLogsOperacao(new() { VeiculosLogOperacao.VeiculoDeletado(request.ID) }, Domain.Enums.FuncoesEnum.Veiculos);
        }
        return result;
    }
}
