/*
 * Rejects the delete command unless the current operator holds the delete-people function
 * permission; the rule ignores the command's contents.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Pessoas;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Pessoas.Commands.DeletarPessoa;

public class DeletarPessoaCommandValidator : AbstractValidator<DeletarPessoaCommand>
{
    public DeletarPessoaCommandValidator(IOperadoresRepository operadoresRepository)
    {
        RuleFor(p => p)
            .MustAsync(async (pessoa, _) =>
            {
                return await operadoresRepository.VerificarPermissaoDeletarAsync(FuncoesEnum.PessoasDeletar);
            })
            .WithMessage(PessoasErrors.NaoPodeDeletarPessoas(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);
    }
}
