/*
 * Has no rules, so validation always passes and no permission is checked.
 */
using FluentValidation;

namespace PeldeTor.Application.Use_Cases.Categorias.Queries.GetAllConfiguracoesCategorias
{
    public class GetAllConfiguracoesCategoriasQueryValidator: AbstractValidator<GetAllConfiguracoesCategoriasQuery>
    {
        public GetAllConfiguracoesCategoriasQueryValidator()
        {

        }
            
    }
}
