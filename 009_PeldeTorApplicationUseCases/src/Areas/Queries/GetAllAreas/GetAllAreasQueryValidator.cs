/*
 * Allows a get-all-areas query only when the current operator has read permission for AREAS,
 * checked asynchronously against the whole query.
 */
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Areas;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Areas.Queries.GetAllAreas
{
    public class GetAllAreasQueryValidator : AbstractValidator<GetAllAreasQuery>
    {
        public GetAllAreasQueryValidator(IOperadoresRepository operadoresRepository)
        {
            RuleFor(a => a)
                .MustAsync(async (area, _) =>
                {
                    return await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.AREAS);
                })
                .WithMessage(AreasErrors.NaoPodeLerAreas(operadoresRepository.GetOperador()));
        }
    }
}
