/*
 * Builds the online-operator list from the session service, not from a repository. Each key/value
 * pair from GetUsuariosOnline becomes one OperadorOnline, with the key as Operador and the value
 * as IP. The handler always reports success with status 200, including when no session is listed
 * and the list is empty.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.Operadores;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Operadores.Queries.GetOperadoresOnline;
internal class GetOperadoresOnlineQueryHandler : BaseHandler<List<OperadorOnline>>, IQueryHandler<GetOperadoresOnlineQuery, List<OperadorOnline>>
{
    private readonly ISessionService _sessionService;
    public GetOperadoresOnlineQueryHandler(ISessionService sessionService)
    {
        _sessionService = sessionService;
    }

    public async Task<Result<List<OperadorOnline>>> Handle(GetOperadoresOnlineQuery request, CancellationToken cancellationToken)
    {
        var usuarios = _sessionService.GetUsuariosOnline();

        // The mapping is one to one: for example, three session entries produce a three-element
        // list, in the order the session service enumerates them.
        Result.Dados = usuarios.Select(u => new OperadorOnline
        {
            Operador = u.Key,
            IP = u.Value,
        }).ToList();

        Result.Sucesso = true;
        Result.StatusCode = 200;

        return Result;
    }
}
