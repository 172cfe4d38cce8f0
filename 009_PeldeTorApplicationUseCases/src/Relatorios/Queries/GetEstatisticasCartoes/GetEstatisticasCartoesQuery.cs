/*
 * Answers a request for card statistics. The handler passes the cancellation token to the card
 * repository, which builds the whole EstatisticasCartoes model, and returns that model in a
 * successful result with status 200. The validator requires the current operator to have Dashboard
 * read permission for this query.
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

namespace PeldeTor.Application.Use_Cases.Relatorios.Queries.GetEstatisticasCartoes
{
    /// <summary>
    /// Carries no parameters; it only selects this handler and its validator.
    /// </summary>
    public record GetEstatisticasCartoesQuery : IQuery<EstatisticasCartoes>
    {

    }
    class GetEstatisticasCartoesQueryHandler : BaseHandler<EstatisticasCartoes>, IQueryHandler<GetEstatisticasCartoesQuery, EstatisticasCartoes>
    {
        private readonly ICartoesRepository _cartoesRepository;

        public GetEstatisticasCartoesQueryHandler(ICartoesRepository cartoesRepository)
        {
            _cartoesRepository = cartoesRepository;
        }

        public async Task<Result<EstatisticasCartoes>> Handle(GetEstatisticasCartoesQuery request, CancellationToken cancellationToken)
        {
            // Nothing is reshaped here: whatever the repository returns, including null, becomes
            // the payload unchanged.
            var result = await _cartoesRepository.GetEstatisticasCartoesAsync(cancellationToken);

            Result.Dados = result;
            Result.Sucesso = true;
            Result.StatusCode = 200;
            return Result;
        }
    }
    public class GetEstatisticasCartoesQueryValidator : AbstractValidator<GetEstatisticasCartoesQuery>
    {
        public GetEstatisticasCartoesQueryValidator(IOperadoresRepository operadoresRepository)
        {
            // The rule targets the whole request object, so a false permission check fails
            // validation. The error message names the current operator and is built only when the
            // rule fails.
            RuleFor(r => r).MustAsync(async (relatorio, _) => await operadoresRepository.VerificarPermissaoLerAsync(Domain.Enums.FuncoesEnum.Dashboard))
                .WithMessage(r => DashboardErrors.NaoTemPermissao(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error);
        }
    }
}
