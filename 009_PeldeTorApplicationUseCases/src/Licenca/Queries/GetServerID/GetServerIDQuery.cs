/*
 * Reports the server identifier. The empty query record is handled by asking the licenciamento
 * repository for the ID. That ID is wrapped in an IdServidor model inside the base handler's
 * Result, marked successful with status 200.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Models.Licenca;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Licenca.Queries.GetServerID
{
    public record GetServerIDQuery : IQuery<IdServidor>
    {
        
    }
    internal class GetServerIDQueryHandler : BaseHandler<IdServidor>, IQueryHandler<GetServerIDQuery, IdServidor>
    {
        private readonly ILicenciamentoRepository _licenciamentoRepository;
        public GetServerIDQueryHandler(ILicenciamentoRepository licenciamentoRepository)
        {
            _licenciamentoRepository = licenciamentoRepository;
        }

        public async Task<Result<IdServidor>> Handle(GetServerIDQuery request, CancellationToken cancellationToken)
        {
            // A new IdServidor is built for each request, and only its ID is set. The repository
            // call is synchronous despite the async signature.
            Result.Dados = new IdServidor()
            {
                ID = _licenciamentoRepository.GetIdServidor()
            };
            Result.Sucesso = true;
            Result.StatusCode = 200;
            return Result;
        }
    }
}
