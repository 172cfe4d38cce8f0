/*
 * Looks up one vehicle by its plate. The handler queries the repository with an equality filter
 * and fills the inherited Result with the vehicle and 200, or with a not-found error and 404.
 */
using System.Collections.Immutable;
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Veiculos;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Veiculos.Queries.GetVeiculoByPlaca
{
    public record GetVeiculoByPlacaQuery : IQuery<Veiculo>
    {
        public string? Placa { get; set; }
    }
    
    internal class GetVeiculoByPlacaQueryHandler : BaseHandler<Veiculo>, IQueryHandler<GetVeiculoByPlacaQuery, Veiculo>
    {
        private readonly IVeiculosRepository _veiculosRepository;

        public GetVeiculoByPlacaQueryHandler(IVeiculosRepository veiculosRepository)
        {
            _veiculosRepository = veiculosRepository;
        }

        public async Task<Result<Veiculo>> Handle(GetVeiculoByPlacaQuery request,
            CancellationToken cancellationToken)
        {
            var veiculo = await _veiculosRepository
            .QueryAsync(v => v.dsc_Placa == request.Placa, cancellationToken);

            // Any count other than exactly one is treated as not found. A plate with zero matches
            // and a plate with two matches both return 404 with the same PlacaNaoEncontrada error.
            if (veiculo.Count != 1)
            {
                // The null-forgiving operator means a null Placa goes into the error message as it
                // is. No validator in this file rejects a null Placa.
                AddError(VeiculosErrors.PlacaNaoEncontrada(request.Placa!));

                Result.Sucesso = false;
                Result.StatusCode = 404;

                return Result;
            }
           Result.Dados = veiculo[0];
           Result.Sucesso = true;
           Result.StatusCode = 200;

           return Result;
        }
    }
}
