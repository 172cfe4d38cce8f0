/*
 * Lets query execution through if the current operator holds any one of read, alter, delete or
 * include permission on Manutencao.
 */
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Manutencao.Queries.ExeQuery
{
    public class ExeQueryValidator : AbstractValidator<ExeQuery>
    {
        public ExeQueryValidator(
            IOperadoresRepository operadoresRepository)
        {
            RuleFor(q => q)
                .MustAsync(async (query, _) => 
                    await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Manutencao) ||
                    await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.Manutencao) ||
                    await operadoresRepository.VerificarPermissaoDeletarAsync(FuncoesEnum.Manutencao) ||
                    await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.Manutencao))
                .WithSeverity(Severity.Error)
                .WithMessage(OperadoresErrors.OperadorNaoPodeExecutarQuery(operadoresRepository.GetOperador()!));
        }
    }
}
