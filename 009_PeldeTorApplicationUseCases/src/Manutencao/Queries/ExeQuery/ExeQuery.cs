/*
 * Passes the query string from the request to IExeQueryService and returns what the service
 * produces as a list of objects. The result sits in the base handler's Result, marked successful
 * with status 200.
 */
using MediatR;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Shared;
using PeldeTor.Application.Abstractions;
using Newtonsoft.Json;

namespace PeldeTor.Application.Use_Cases.Manutencao.Queries.ExeQuery
{
    public record ExeQuery : IQuery<List<object>>
    {
        private string _query;
        public string query
        {
            get { return _query; }
            set { _query = value; }
        }
    }

    internal class ExeQueryHandler : BaseHandler<List<object>>, IQueryHandler<ExeQuery, List<object>>
    {
        private IExeQueryService _exeQueryService;
        public ExeQueryHandler(IExeQueryService exeQueryService)
        {
            _exeQueryService = exeQueryService;
        }
        public async Task<Result<List<object>>> Handle(ExeQuery request, CancellationToken cancellationToken)
        {
            // The string is forwarded unchanged, with no check here. Any exception from the
            // service propagates to the caller, because the handler has no try/catch.
            Result.Dados = await _exeQueryService.ExeQuery(request.query);
            Result.Sucesso = true;
            Result.StatusCode = 200;
            return Result;
        }
    }
}
