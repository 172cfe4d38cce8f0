/*
 * Requires GERENCIAR_OPERADOR read permission, checked through the operators repository, before
 * online operators are listed, even though the handler reads only sessions. The error text comes
 * from OperadorNaoConsultarOperadoresOnline, evaluated once at construction with the operator
 * GetOperador returned then.
 */
using FluentValidation;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;

namespace PeldeTor.Application.Use_Cases.Operadores.Queries.GetOperadoresOnline;
public class GetOperadoresOnlineQueryValidator : AbstractValidator<GetOperadoresOnlineQuery>
{
    public GetOperadoresOnlineQueryValidator(IOperadoresRepository operadoresRepository)
    {
        RuleFor(o => o)
            .MustAsync(async (GetOperadoresOnlineQuery, _) =>
            {
                return await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.GERENCIAR_OPERADOR);
            })
            .WithMessage(OperadoresErrors.OperadorNaoConsultarOperadoresOnline(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);
    }
}
