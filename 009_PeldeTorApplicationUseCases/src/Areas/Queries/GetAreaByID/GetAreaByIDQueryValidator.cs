/*
 * Allows a get-area-by-ID query only when the current operator has read permission for AREAS,
 * checked asynchronously.
 */
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Areas;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Areas.Queries.GetAreaByID
{
    public class GetAreaByIDQueryValidator : AbstractValidator<GetAreaByIDQuery>
    {
        public GetAreaByIDQueryValidator(IOperadoresRepository operadoresRepository)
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
