/*
 * FluentValidation rule set for GetAllCategoriasQuery that fails the request unless the current
 * operator has read permission for FuncoesEnum.Categorias.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Categorias.Queries
{
    public class GetAllCategoriasQueryValidator : AbstractValidator<GetAllCategoriasQuery>
    {
        public GetAllCategoriasQueryValidator(IOperadoresRepository operadoresRepository)
        {
            // The rule targets the whole query object because the check depends only on the
            // operator. The error text is a plain string, so GetOperador() runs once when the
            // validator is constructed, not on each validation.
            RuleFor(c => c)
                .MustAsync(async (categoria, _) =>
                {
                    return await operadoresRepository.VerificarPermissaoLerAsync(Domain.Enums.FuncoesEnum.Categorias);
                })
                .WithSeverity(Severity.Error)
                .WithMessage(CategoriasErrors.NaoPodeLerCategorias(operadoresRepository.GetOperador()));
        }
    }
}
