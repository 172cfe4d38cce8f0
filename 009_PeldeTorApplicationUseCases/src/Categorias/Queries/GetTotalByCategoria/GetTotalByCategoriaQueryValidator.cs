using FluentValidation;

namespace PeldeTor.Application.Use_Cases.Categorias.Queries.GetTotalByCategoria
{
    /// <summary>
    /// Defines no rules, so every query passes validation.
    /// </summary>
    public class GetTotalByCategoriaQueryValidator : AbstractValidator<GetTotalByCategoriaQuery>
    {
        public GetTotalByCategoriaQueryValidator()
        {
        }
    }
}
