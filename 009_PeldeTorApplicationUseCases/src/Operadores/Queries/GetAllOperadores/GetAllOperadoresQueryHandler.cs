/*
 * Returns the operator list through the shared GetAllHandler and passes
 * OperadoresErrors.NenhumOperadorCadastrado to the base handler as its error. After the base call
 * finishes, a successful result adds one GetAll entry to the repository's operation log. A failed
 * result is returned unchanged and is not logged.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Operadores.Queries.GetAllOperadores;
internal class GetAllOperadoresQueryHandler : GetAllHandler<Operador, GetAllOperadoresQuery, IOperadoresRepository>
{
    public GetAllOperadoresQueryHandler(IOperadoresRepository operadoresRepository)
        : base(operadoresRepository, OperadoresErrors.NenhumOperadorCadastrado)
    {
    }
    public override async Task<Result<List<Operador>>> Handle(GetAllOperadoresQuery request,
        CancellationToken cancellationToken)
    {

        Result<List<Operador>> responseResult = await base.Handle(request, cancellationToken);

        // Logging depends on Sucesso, so a lookup that the base handler reports as failed leaves
        // no operation log.
        if(responseResult.Sucesso)
            _repository.AddLogsOperacao(new List<string> { Domain.DomainMessages.Logs.Operadores.OperadoresLogOperacao.GetAllFeito() });

        return responseResult;

    }

}
