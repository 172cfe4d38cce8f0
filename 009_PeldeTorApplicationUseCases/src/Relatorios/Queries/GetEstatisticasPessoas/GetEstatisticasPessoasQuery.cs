/*
 * Serves people statistics for the dashboard, optionally narrowed to one category. The handler
 * forwards the nullable category id and the cancellation token to the people repository. It
 * returns the repository's EstatisticasPessoas unchanged as a successful result with status 200.
 * The validator requires Dashboard read permission.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PeldeTor.Domain.Models.Relatorios;
using PeldeTor.Domain.Interfaces.Repositories;
using FluentValidation;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Shared;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Errors.Dashboard;

namespace PeldeTor.Application.Use_Cases.Relatorios.Queries.GetEstatisticasPessoas
{
    public class GetEstatisticasPessoasQuery: IQuery<EstatisticasPessoas>
    {
        /// <summary>
        /// Null is forwarded as-is, so the repository decides what an absent category means. The
        /// handler never checks that the id exists.
        /// </summary>
        public int? categoria { get; set; }
    }
    class GetEstatisticasPessoasQueryHandler : BaseHandler<EstatisticasPessoas>, IQueryHandler<GetEstatisticasPessoasQuery, EstatisticasPessoas>
    {
        private readonly IPessoasRepository _pessoasRepository;

        public GetEstatisticasPessoasQueryHandler(IPessoasRepository pessoasRepository)
        {
            _pessoasRepository = pessoasRepository;
        }

        public async Task<Result<EstatisticasPessoas>> Handle(GetEstatisticasPessoasQuery request, CancellationToken cancellationToken)
        {
            var result = await _pessoasRepository.GetEstatisticasPessoasAsync(request.categoria, cancellationToken);

            Result.Dados = result;
            Result.Sucesso = true;
            Result.StatusCode = 200;
            return Result;
        }
    }
    public class GetEstatisticasPessoasQueryValidator : AbstractValidator<GetEstatisticasPessoasQuery>
    {
        public GetEstatisticasPessoasQueryValidator(IOperadoresRepository operadoresRepository)
        {
            // Fails when the current operator lacks Dashboard read permission. The message is
            // built only on failure and names that operator.
            RuleFor(r => r).MustAsync(async (relatorio, _) => await operadoresRepository.VerificarPermissaoLerAsync(Domain.Enums.FuncoesEnum.Dashboard))
                .WithMessage(r => DashboardErrors.NaoTemPermissao(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error);
        }
    }
}
