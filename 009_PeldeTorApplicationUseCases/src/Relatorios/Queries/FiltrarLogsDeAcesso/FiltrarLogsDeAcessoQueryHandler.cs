/*
 * Answers an access-log report query by forwarding every filter field and the cancellation token
 * to the log repository, then packs the returned pair into the shared Result inherited from
 * BaseHandler.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Models.LogAcesso;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Relatorios.Queries.FiltrarLogsDeAcesso;
internal class FiltrarLogsDeAcessoQueryHandler : BaseHandler<List<LogAcessoRelatorio>>, IQueryHandler<FiltrarLogsDeAcessoQuery, List<LogAcessoRelatorio>>
{
    private readonly ILogAcessoRepository _logAcessoRepository;

    public FiltrarLogsDeAcessoQueryHandler(ILogAcessoRepository logAcessoRepository)
    {
        _logAcessoRepository = logAcessoRepository;
    }

    public async Task<Result<List<LogAcessoRelatorio>>> Handle(FiltrarLogsDeAcessoQuery request, CancellationToken cancellationToken)
    {
        // The repository returns a tuple: Item1 fills Dados and Item2 fills Quantidade. This
        // handler adds no error path of its own, so any exception from the call propagates to the
        // caller.
        var resultado = await _logAcessoRepository.FiltrarLogsAsync
            (
                request.dataInicial,
                request.dataFinal,
                request.horaInicial,
                request.horaFinal,
                request.PIN,
                request.area,
                request.funcionarios,
                request.visitantes,
                request.start,
                request.limit,
                request.id_Empresa,
                request.id_Categoria,
                request.id_Departamento,
                cancellationToken
            );

        Result.Dados = resultado.Item1;
        Result.Quantidade = resultado.Item2;
        // Success and status 200 are set unconditionally, even when the returned list is empty.
        Result.Sucesso = true;
        Result.StatusCode = 200;
        return Result;
    }
}
