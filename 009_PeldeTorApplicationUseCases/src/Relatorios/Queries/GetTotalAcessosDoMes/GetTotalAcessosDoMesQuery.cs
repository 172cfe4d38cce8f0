/*
 * Returns an access total wrapped in a Result, with a companion validator that checks the caller's
 * dashboard read permission. The handler asks the access-log repository for the total, wraps it in
 * a new TotalAcessosMes, and marks the inherited Result as successful with status 200. The
 * validator has one asynchronous rule on the whole query and builds its error from the current
 * operator.
 */
using FluentValidation;
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Dashboard;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Models.Relatorios;
using PeldeTor.Domain.Shared;


namespace PeldeTor.Application.Use_Cases.Relatorios.Queries.GetTotalAcessosDoMes;
    
public record GetTotalAcessosDoMesQuery : IQuery<TotalAcessosMes>;
    
internal class GetTotalAcessosDoMesQueryHandler : BaseHandler<TotalAcessosMes>, IQueryHandler<GetTotalAcessosDoMesQuery, TotalAcessosMes>
{
    private readonly ILogAcessoRepository _logAcessoRepository;

    public GetTotalAcessosDoMesQueryHandler(ILogAcessoRepository logAcessoRepository)
    {
        _logAcessoRepository = logAcessoRepository;
    }

    public async Task<Result<TotalAcessosMes>> Handle(GetTotalAcessosDoMesQuery request, CancellationToken cancellationToken)
    {
        Result<TotalAcessosMes> result = Result;

        TotalAcessosMes totalAcessosMes = new TotalAcessosMes();
        // The count is passed through unchanged, so zero still produces a successful response.
        totalAcessosMes.Total = await _logAcessoRepository.GetTotalAcessosDoMesAsync(cancellationToken);

        result.Dados = totalAcessosMes;
        Result.Sucesso = true;
        Result.StatusCode = StatusCodes.Status200OK;

        return Result;
    }
}

public class GetTotalAcessosDoMesQueryValidator : AbstractValidator<GetTotalAcessosDoMesQuery>
{
    public GetTotalAcessosDoMesQueryValidator(
        IOperadoresRepository operadoresRepository
        )
    {
        // The rule targets the query object itself because the query has no properties; the check
        // depends only on who is calling.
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
