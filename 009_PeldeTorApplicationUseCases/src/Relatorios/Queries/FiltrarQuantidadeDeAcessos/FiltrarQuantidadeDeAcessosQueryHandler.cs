/*
 * Answers the access-count query by passing its date, time, filter-type, filter and acessoUnico
 * fields to the access-log repository and returning the list it yields as the data of the Result
 * inherited from BaseHandler.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Models.Relatorios;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Relatorios.Queries.FiltrarQuantidadeDeAcessos;

internal class FiltrarQuantidadeDeAcessosQueryHandler
    : BaseHandler<List<QuantidadeAcessos>>, IQueryHandler<FiltrarQuantidadeDeAcessosQuery, List<QuantidadeAcessos>>
{
    private readonly ILogAcessoRepository _logAcessoRepository;

    public FiltrarQuantidadeDeAcessosQueryHandler(ILogAcessoRepository logAcessoRepository)
    {
        _logAcessoRepository = logAcessoRepository;
    }

    public async Task<Result<List<QuantidadeAcessos>>> Handle(FiltrarQuantidadeDeAcessosQuery request, CancellationToken cancellationToken)
    {
        var quantidadeAcessos = await _logAcessoRepository.FiltrarQuantidadeDeAcessosAsync(request.dataInicial, request.dataFinal,
            request.horaInicial, request.horaFinal, request.tipoFiltro, request.filtro, request.acessoUnico,
            cancellationToken);

        // Only Dados is filled, and Quantidade is left untouched, unlike the operation-log
        // handler.
        Result.Dados = quantidadeAcessos;
        // Success is set without inspecting the list, so an empty result is still a 200 response.
        Result.Sucesso = true;
        Result.StatusCode = 200;
        return Result;
    }
}
