/*
 * Returns a list of access-type totals for a chosen filter, with a companion validator that checks
 * the caller's dashboard read permission. The handler forwards the query's filter and the
 * cancellation token to the access-log repository and puts the resulting list into the inherited
 * Result as data, with success and status 200. The validator checks only permission and never
 * looks at the filter value.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Models.Relatorios;
using PeldeTor.Domain.Shared;
using PeldeTor.Domain.Interfaces.Repositories;
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Dashboard;

namespace PeldeTor.Application.Use_Cases.Relatorios.Queries.GetTotalTiposDeAcesso;

public record GetTotalTiposDeAcessoQuery : IQuery<List<TotalTiposDeAcesso>>
{
    /// <summary>
    /// The value goes straight to the repository, and no rule here restricts which enum values are
    /// accepted.
    /// </summary>
    public TipoFiltroEnum filtro { get; set; }
}
    
internal class GetTotalTiposDeAcessoQueryHandler : BaseHandler<List<TotalTiposDeAcesso>>, IQueryHandler<GetTotalTiposDeAcessoQuery, List<TotalTiposDeAcesso>>
{
    public readonly ILogAcessoRepository _logAcessoRepository;

    public GetTotalTiposDeAcessoQueryHandler(ILogAcessoRepository logAcessoRepository)
    {
        _logAcessoRepository = logAcessoRepository;
    }

    public async Task<Result<List<TotalTiposDeAcesso>>> Handle(GetTotalTiposDeAcessoQuery request, CancellationToken cancellationToken)
    {
        Result<List<TotalTiposDeAcesso>> result = Result;

        // The list is not checked, so an empty result is still reported as success with status
        // 200.
        List<TotalTiposDeAcesso> getResult = await _logAcessoRepository.GetTotalTiposDeAcessoAsync(request.filtro, cancellationToken);

        result.Dados = getResult;
        Result.Sucesso = true;
        Result.StatusCode = StatusCodes.Status200OK;

        return Result;
    }
}
    
public class GetTotalTiposDeAcessoQueryValidator : AbstractValidator<GetTotalTiposDeAcessoQuery>
{
    public GetTotalTiposDeAcessoQueryValidator(
        IOperadoresRepository operadoresRepository
        )
    {
        RuleFor(r => r)
            .MustAsync(async (relatorio, _) =>
            {
                return await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Dashboard);
            })
            //Error of not fullfilment a condition
            .WithMessage(r => DashboardErrors.NaoTemPermissao(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);
    }
}
