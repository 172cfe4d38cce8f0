/*
 * Lets a delete through only when the current operator has delete permission for AcessosSistema;
 * the command's contents are never inspected.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Acessos;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Acessos.Commands.DeletarAcesso
{
    public class DeletarAcessoCommandValidator : AbstractValidator<DeletarAcessoCommand>
    {
        public DeletarAcessoCommandValidator(IOperadoresRepository operadoresRepository)
        {
            RuleFor(x => x).MustAsync(async (acesso, _) =>
            {
                return await operadoresRepository.VerificarPermissaoDeletarAsync(FuncoesEnum.AcessosSistema);
            })
            .WithMessage(AcessosErrors.NaoPodeDeletarAcessos(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);
        }
    }
}
