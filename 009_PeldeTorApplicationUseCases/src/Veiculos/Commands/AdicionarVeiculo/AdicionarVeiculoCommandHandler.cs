/*
 * Creates a Veiculo through the generic CreateHandler and then records an operation-log entry
 * about it. The entry is filed under the Veiculos function and describes dsc_Placa, dsc_Modelo,
 * dsc_Marca and dsc_Cor. When the base creation fails, no log is written and its result is
 * returned unchanged.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.LogOperacao.Veiculos;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Veiculos.Commands.AdicionarVeiculo;

internal class AdicionarVeiculoCommandHandler : CreateHandler<Veiculo, AdicionarVeiculoCommand, IVeiculosRepository>
{
    public AdicionarVeiculoCommandHandler(IVeiculosRepository repository) : base(repository)
    {
    }
    
    public override async Task<Result<Veiculo>> Handle(AdicionarVeiculoCommand request, CancellationToken cancellationToken)
    {
        Result<Veiculo> result = await base.Handle(request, cancellationToken);
        
        // The log text reads result.Dados, so it is built only after a successful creation.
        if (result.Sucesso)
        {
            _repository.AddLogsOperacao(
                new List<string>
                {
                    VeiculosLogOperacao.VeiculoCriado(result.Dados.dsc_Placa, result.Dados.dsc_Modelo, result.Dados.dsc_Marca, result.Dados.dsc_Cor)
                },
                FuncoesEnum.Veiculos
            );
        }

        return result;
    }
}
