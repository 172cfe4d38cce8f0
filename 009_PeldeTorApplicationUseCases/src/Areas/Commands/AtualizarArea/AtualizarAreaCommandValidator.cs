/*
 * Checks an area update with two rules, each reported as an error. The current operator must pass
 * VerificarPermissaoAlterarAsync for FuncoesEnum.Areas. The new description must also be accepted
 * by ValidarDescricaoAsync, which receives the command's own ID.
 */
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Areas;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Areas.Commands.AtualizarArea;

public class AtualizarAreaCommandValidator : AbstractValidator<AtualizarAreaCommand>
{
    public AtualizarAreaCommandValidator(IOperadoresRepository operadoresRepository, IAreasRepository areasRepository)
    {
        RuleFor(a => a)
            .MustAsync(async (AtualizarAreaCommand area, CancellationToken _) =>
            {
                return await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.Areas);
            })
            .WithMessage(AreasErrors.NaoPodeAlterarAreas(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);

        RuleFor(a => a)
            .MustAsync(async (AtualizarAreaCommand area, CancellationToken _) =>
            {
                // A null command fails this rule instead of throwing. The ID goes in with the
                // description, whereas creation passes null in its place.
                if (area != null)
                    return await areasRepository.ValidarDescricaoAsync(area.dsc_Area, area.ID, _);

                return false;
            })
            .WithMessage(a => AreasErrors.DescricaoJaExiste(a.dsc_Area))
            .WithSeverity(Severity.Error);
    }
}
