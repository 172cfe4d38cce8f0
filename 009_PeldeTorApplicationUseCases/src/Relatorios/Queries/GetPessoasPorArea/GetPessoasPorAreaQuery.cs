/*
 * Reports people totals per area as a list of PessoasPorArea. The caller sets two boolean flags,
 * Empresa and Categoria, and the handler passes both, with the cancellation token, straight to the
 * area repository. The resulting list is returned as a successful result with status 200, and the
 * validator requires Dashboard read permission.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PeldeTor.Domain.Models.Areas;
using PeldeTor.Domain.Models.Relatorios;
using PeldeTor.Domain.Interfaces.Repositories;
using FluentValidation;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Shared;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Errors.Dashboard;

namespace PeldeTor.Application.Use_Cases.Relatorios.Queries.GetPessoasPorArea
{
    public record GetPessoasPorAreaQuery : IQuery<List<PessoasPorArea>>
    {
        /// <summary>
        /// Both flags default to false when the caller omits them. All four combinations reach the
        /// repository unchanged; no pairing is rejected here.
        /// </summary>
        public bool Empresa { get; set; }
        public bool Categoria { get; set; }
    }

    class GetPessoasPorAreaQueryHandler : BaseHandler<List<PessoasPorArea>>, IQueryHandler<GetPessoasPorAreaQuery, List<PessoasPorArea>>
    {
        private readonly IAreasRepository _areasRepository;

        public GetPessoasPorAreaQueryHandler(IAreasRepository areasRepository)
        {
            _areasRepository = areasRepository;
        }

        public async Task<Result<List<PessoasPorArea>>> Handle(GetPessoasPorAreaQuery request, CancellationToken cancellationToken)
        {
            // The list comes back exactly as the repository built it. An empty list is still
            // reported as success.
            var pessoasPorArea = await _areasRepository.GetTotalPessoasPorAreaAsync(request.Empresa, request.Categoria, cancellationToken);

            Result.Dados = pessoasPorArea;
            Result.Sucesso = true;
            Result.StatusCode = 200;
            return Result;
        }
    }
    public class GetPessoasPorAreaQueryValidator : AbstractValidator<GetPessoasPorAreaQuery>
    {
        public GetPessoasPorAreaQueryValidator(IOperadoresRepository operadoresRepository)
        {
            // Fails validation when the operator cannot read the Dashboard, with a message naming
            // that operator.
            RuleFor(r => r).MustAsync(async (relatorio, _) => await operadoresRepository.VerificarPermissaoLerAsync(Domain.Enums.FuncoesEnum.Dashboard))
                .WithMessage(r => DashboardErrors.NaoTemPermissao(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error);
        }
    }
}
