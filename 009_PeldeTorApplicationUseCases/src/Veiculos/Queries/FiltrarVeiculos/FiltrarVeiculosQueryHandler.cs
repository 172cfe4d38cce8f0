/*
 * Answers vehicle filter queries by handing every filter and paging value to the repository. The
 * returned tuple fills the Result inherited from BaseHandler: Item1 holds the page of vehicles and
 * Item2 the count. The handler then marks the result successful with status 200.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Veiculos.Queries.FiltrarVeiculos;

internal class FiltrarVeiculosQueryHandler : BaseHandler<List<Veiculo>>, Interfaces.IQueryHandler<FiltrarVeiculosQuery, List<Veiculo>>
{
    private readonly IVeiculosRepository _veiculosRepository;
    public FiltrarVeiculosQueryHandler(IVeiculosRepository veiculosRepository)
    {
        _veiculosRepository = veiculosRepository;
    }
    public async Task<Result<List<Veiculo>>> Handle(FiltrarVeiculosQuery request, CancellationToken cancellationToken)
    {
        // No bounds are checked on start or limit here, so any values reach the repository as
        // given.
        var result = await _veiculosRepository.FiltrarVeiculosAsync(request.placa, request.marca, request.cor, request.modelo, request.start, request.limit);
        Result.Dados = result.Item1;
        Result.Quantidade = result.Item2;
        // Success is set whatever the repository returns, including an empty list.
        Result.Sucesso = true;
        Result.StatusCode = 200;
        return Result;
    }
}
