/*
 * Checks an area creation. The operator must pass VerificarPermissaoIncluirAsync for
 * FuncoesEnum.Areas, and the description must be accepted by ValidarDescricaoAsync.
 */
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Areas;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Areas.Commands.CriarArea;

public class CriarAreaCommandValidator : AbstractValidator<CriarAreaCommand>
{
    public CriarAreaCommandValidator(IOperadoresRepository operadoresRepository, IAreasRepository areasRepository)
    {
        RuleFor(a => a)
            .MustAsync(async (CriarAreaCommand area, CancellationToken _) =>
            {
                return await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.Areas);
            })
            .WithMessage(AreasErrors.NaoPodeCriarAreas(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);

        RuleFor(a => a.dsc_Area)
            .MustAsync(async (string? area, CancellationToken _) =>
            {
                // A null description fails this rule and reports DescricaoJaExiste, not a separate
                // required-field error. Null goes where the update validator passes an ID.
                if (area is not null)
                    return await areasRepository.ValidarDescricaoAsync(area, null, _);

                return false;
            })
            .WithMessage(a => AreasErrors.DescricaoJaExiste(a.dsc_Area))
            .WithSeverity(Severity.Error);
    }
}
