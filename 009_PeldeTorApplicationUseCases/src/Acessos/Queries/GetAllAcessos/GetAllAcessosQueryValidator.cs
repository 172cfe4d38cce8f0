/*
 * Rejects an Acessos listing unless the current operator passes VerificarPermissaoLerAsync for
 * FuncoesEnum.Acessos; no other check is made on the query.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Acessos;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Acessos.Queries.GetAllAcessos;

public class GetAllAcessosQueryValidator : AbstractValidator<GetAllAcessosQuery>
{
    public GetAllAcessosQueryValidator(IOperadoresRepository operadoresRepository)
    {
        RuleFor(a => a)
            .MustAsync(async (GetAllAcessosQuery acesso, CancellationToken _) =>
            {
                return await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Acessos);
            })
            .WithMessage(AcessosErrors.NaoPodeLerAcessos(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);
    }
}
