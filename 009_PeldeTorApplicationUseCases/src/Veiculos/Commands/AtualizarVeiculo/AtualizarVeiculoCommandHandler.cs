/*
 * Updates a vehicle through the shared update base handler, passing it the not-found error to use.
 * When the update succeeds, it records an operation log entry for the vehicles function. The
 * result goes back to the caller either way.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Errors.Veiculos;
using PeldeTor.Domain.DomainMessages.LogOperacao.Veiculos;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Veiculos.Commands.AtualizarVeiculo;

internal class AtualizarVeiculoCommandHandler : UpdateHandler<Veiculo, AtualizarVeiculoCommand, IVeiculosRepository>
{
    public AtualizarVeiculoCommandHandler(IVeiculosRepository repository) : base(repository, VeiculosErrors.VeiculoNaoEncontrado)
    {
    }

    public override async Task<Result<Veiculo>> Handle(AtualizarVeiculoCommand request, CancellationToken cancellationToken)
    {
        // The base handler does the actual update, and a failure such as a missing vehicle passes
        // straight through without a log entry.
        var result = await base.Handle(request, cancellationToken);
        if (result.Sucesso)
        {
            // The log fields come from the entity returned in result.Dados, not from the request,
            // so they match what the base handler returned.
            _repository.AddLogsOperacao(new() 
            { 
                VeiculosLogOperacao.VeiculoAtualizado(
                    result.Dados.id_Veiculo, 
                    result.Dados.dsc_Placa, 
                    result.Dados.dsc_Modelo, 
                    result.Dados.dsc_Marca,
                    result.Dados.dsc_Cor)
            },
            Domain.Enums.FuncoesEnum.Veiculos);
        }

        return result;
    }
}
