/*
 * Allows an area deletion only when the current operator passes VerificarPermissaoDeletarAsync for
 * FuncoesEnum.Areas; no property of the command itself is checked.
 */
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Areas;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Areas.Commands.DeletarArea;

public class DeletarAreaCommandValidator : AbstractValidator<DeletarAreaCommand>
{
    public DeletarAreaCommandValidator(IOperadoresRepository operadoresRepository)
    {
        RuleFor(a => a)
            .MustAsync(async (DeletarAreaCommand area, CancellationToken _) =>
            {
                return await operadoresRepository.VerificarPermissaoDeletarAsync(FuncoesEnum.Areas);
            })
            .WithMessage(AreasErrors.NaoPodeDeletarAreas(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);
    }
}
