/*
 * Reports a people total for one company. The query carries the company ID, and the validator
 * rejects the request when the current operator lacks read permission on Empresas. The handler
 * asks the people repository for the per-company total and wraps it in an anonymous object under
 * PessoasPorEmpresa. It fills the Result it inherits from BaseHandler and returns that same
 * instance with status 200.
 */
using FluentValidation;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Empresas.Queries.GetTotalByEmpresa
{
    public record GetTotalByEmpresaQuery : IQuery<object>
    {
        public int ID { get; set; }
    }

    internal class GetTotalByEmpresaQueryHandler : BaseHandler<object>, IQueryHandler<GetTotalByEmpresaQuery, object>
    {
        private IPessoasRepository _pessoasRepository;
        public GetTotalByEmpresaQueryHandler(IPessoasRepository pessoasRepository)
        {
            _pessoasRepository = pessoasRepository;
        }

        public async Task<Result<object>> Handle(GetTotalByEmpresaQuery request, CancellationToken cancellationToken)
        {
            // Only the read permission is validated, so any ID, including zero or one with no
            // company, goes straight to the repository.
            Result.Dados = new { PessoasPorEmpresa = await _pessoasRepository.GetTotalPessoasPorEmpresaAsync(request.ID, cancellationToken) };
            Result.Sucesso = true;
            Result.StatusCode = 200;
            return Result;
        }
    }

    public class GetTotalByEmpresaQueryValidator : FluentValidation.AbstractValidator<GetTotalByEmpresaQuery>
    {
        public GetTotalByEmpresaQueryValidator(IOperadoresRepository operadoresRepository)
        {
            // The message argument is evaluated once, when the validator is constructed, so
            // GetOperador is read then and not each time validation runs.
            RuleFor(e => e).MustAsync(async (empresa, _) =>
            {
                return await operadoresRepository.VerificarPermissaoLerAsync(Domain.Enums.FuncoesEnum.Empresas);
            }).WithMessage(Domain.DomainMessages.Errors.Empresa.EmpresasErrors.NaoPodeLerEmpresas(operadoresRepository.GetOperador()));
        }
    }
}
