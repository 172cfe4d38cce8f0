/*
 * Returns the current licence as an untyped object. The parameterless query is handled by reading
 * synchronously from the licenciamento repository. The value is wrapped in the base handler's
 * Result, marked successful with status 200.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Licenca.Queries.GetLicenca
{
    public record GetLicencaQuery : IQuery<object>;
    internal class GetLicencaQueryHandler : BaseHandler<object>, IQueryHandler<GetLicencaQuery, object>
    {
        private readonly ILicenciamentoRepository _licenciamentoRepository;
        public GetLicencaQueryHandler(ILicenciamentoRepository licenciamentoRepository)
        {
            _licenciamentoRepository = licenciamentoRepository;
        }

        /// <summary>
        /// Declared async but contains no await, so it completes synchronously. Whatever GetLicenca
        /// returns is stored as-is, including null.
        /// </summary>
        public async Task<Result<object>> Handle(GetLicencaQuery request, CancellationToken cancellationToken)
        {
            Result.Dados = _licenciamentoRepository.GetLicenca();

            Result.Sucesso = true;
            Result.StatusCode = 200;
            return Result;
        }
    }
}
