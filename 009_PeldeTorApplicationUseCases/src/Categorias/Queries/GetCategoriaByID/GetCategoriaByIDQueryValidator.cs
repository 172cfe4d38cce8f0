/*
 * Lets the query through only when the operator holds read permission for the Categorias function.
 * The message is evaluated once when the validator is built and names the operator GetOperador
 * returned then. The query's ID plays no part in the check.
 */
using FluentValidation;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Categorias.Queries.GetCategoriaByID
{
    public class GetCategoriaByIDQueryValidator: AbstractValidator<GetCategoriaByIDQuery>
    {

        public GetCategoriaByIDQueryValidator(IOperadoresRepository operadoresRepository)
        {

            RuleFor(c => c)
                .MustAsync(async (categoria, _) =>
                {
                    var podeLer = await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Categorias);

                    return podeLer;

                })
                .WithMessage(CategoriasErrors.NaoPodeLerCategorias(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error);
        }
    }
}
