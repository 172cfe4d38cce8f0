/*
 * Rejects a GetTotalByCategoriaQuery unless the operators repository confirms the current operator
 * may read categories.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Categorias.Queries.GetTotalByCategoria
{
    public class GetTotalByCategoriaQueryValidator : AbstractValidator<GetTotalByCategoriaQuery>
    {
        public GetTotalByCategoriaQueryValidator(IOperadoresRepository operadoresRepository)
        {
            // The rule targets the whole query and ignores its contents, so only the permission
            // check decides the result.
            RuleFor(c => c).MustAsync(async (categoria, _) =>
            {
                return await operadoresRepository.VerificarPermissaoLerAsync(Domain.Enums.FuncoesEnum.Categorias);
            }).WithMessage(CategoriasErrors.NaoPodeLerCategorias(operadoresRepository.GetOperador()));
        }
    }
}
