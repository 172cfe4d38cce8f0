/*
 * Returns the day's access total as computed by the access log repository. The handler wraps that
 * single value in a TotalAcessosDia object and returns it as a successful result with status 200.
 * The validator gates the query on Dashboard read permission.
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

namespace PeldeTor.Application.Use_Cases.Relatorios.Queries.GetTotalAcessosDoDia
{
    /// <summary>
    /// No parameters: the repository alone decides which day is counted, so callers cannot choose a
    /// date.
    /// </summary>
    public record GetTotalAcessosDoDiaQuery : IQuery<TotalAcessosDia>
    {

    }
    class GetTotalAcessosDoDiaQueryHandler : BaseHandler<TotalAcessosDia>, IQueryHandler<GetTotalAcessosDoDiaQuery, TotalAcessosDia>
    {
        private readonly ILogAcessoRepository _logAcessoRepository;

        public GetTotalAcessosDoDiaQueryHandler(ILogAcessoRepository logAcessoRepository)
        {
            _logAcessoRepository = logAcessoRepository;
        }

        public async Task<Result<TotalAcessosDia>> Handle(GetTotalAcessosDoDiaQuery request, CancellationToken cancellationToken)
        {
            // The repository's value goes straight into Total, so a total of zero is returned as
            // an ordinary success rather than an error.
            Result.Dados = new TotalAcessosDia() { Total = await _logAcessoRepository.GetTotalAcessosDoDiaAsync(cancellationToken) };
            
            Result.Sucesso = true;
            Result.StatusCode = 200;
            return Result;
        }
    }
    public class GetTotalAcessosDoDiaQueryValidator : AbstractValidator<GetTotalAcessosDoDiaQuery>
    {
        public GetTotalAcessosDoDiaQueryValidator(IOperadoresRepository operadoresRepository)
        {
            // Same permission gate as the other dashboard queries: a false check fails validation
            // with a message naming the current operator.
            RuleFor(r => r).MustAsync(async (relatorio, _) => await operadoresRepository.VerificarPermissaoLerAsync(Domain.Enums.FuncoesEnum.Dashboard))
                .WithMessage(r => DashboardErrors.NaoTemPermissao(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error);
        }
    }
}
