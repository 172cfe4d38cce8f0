/*
 * Answers the operation-log report query by forwarding every filter and paging field, in order, to
 * the log repository and copying its two-part reply into the Result inherited from BaseHandler.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Models.LogOperacao;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Relatorios.Queries.FiltrarLogsDeOperacao;

internal class FiltrarLogsDeOperacaoQueryHandler
    : BaseHandler<List<LogOperacaoRelatorio>>, IQueryHandler<FiltrarLogsDeOperacaoQuery, List<LogOperacaoRelatorio>>
{
    private readonly ILogOperacaoRepository _logOperacaoRepository;

    public FiltrarLogsDeOperacaoQueryHandler(ILogOperacaoRepository logOperacaoRepository)
    {
        _logOperacaoRepository = logOperacaoRepository;
    }

    public async Task<Result<List<LogOperacaoRelatorio>>> Handle(FiltrarLogsDeOperacaoQuery request, CancellationToken cancellationToken)
    {
        // The repository returns a tuple: Item1 is the list of logs used as the data, and Item2 is
        // a separate number stored in Quantidade.
        var logs = await _logOperacaoRepository.FiltrarLogsAsync(request.dataInicial, request.dataFinal, request.horaInicial,
            request.horaFinal, request.operador, request.funcao, request.start, request.limit, cancellationToken);

        Result.Dados = logs.Item1;
        Result.Quantidade = logs.Item2;
        // Sucesso and status 200 are set without any check, so an empty list still succeeds, and a
        // repository exception escapes this method uncaught.
        Result.Sucesso = true;
        Result.StatusCode = 200;
        return Result;
    }
}
