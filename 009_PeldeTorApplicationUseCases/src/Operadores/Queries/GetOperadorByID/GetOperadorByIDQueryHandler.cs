/*
 * Fetches one operator through the shared GetByIDHandler and supplies a factory that builds
 * OperadorNaoEncontrado from the requested id. When the base handler reports success, the handler
 * writes a log entry holding the returned operator's id_Operador and dsc_Nome. Otherwise the
 * result passes through without a log entry.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Operadores.Queries.GetOperadorByID;
internal class GetOperadorByIDQueryHandler : GetByIDHandler<Operador, GetOperadorByIDQuery, IOperadoresRepository>
{
    public GetOperadorByIDQueryHandler(IOperadoresRepository operadoresRepository)
        : base(operadoresRepository, id => OperadoresErrors.OperadorNaoEncontrado(id))
    {
    }
    public override async Task<Result<Operador>> Handle(GetOperadorByIDQuery request,
        CancellationToken cancellationToken)
    {


        Result<Operador> responseResult = await base.Handle(request, cancellationToken);

        // Dados is read only inside this success branch, so the log arguments come from the
        // operator that was actually found.
        if(responseResult.Sucesso)
            _repository.AddLogsOperacao(new List<string> { Domain.DomainMessages.Logs.Operadores.OperadoresLogOperacao.GetByIDFeito(
                responseResult.Dados.id_Operador, responseResult.Dados.dsc_Nome) });

        return responseResult;
    }
}
