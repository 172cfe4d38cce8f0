/*
 * Fetches a category by ID through GetByIDHandler, supplying the category not-found error. On
 * success it logs the category's id and description under the Categorias function; a failed result
 * is returned without logging.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Categorias.Queries.GetCategoriaByID
{
    internal class GetCategoriaByIDQueryHandler : GetByIDHandler<Categoria, GetCategoriaByIDQuery, ICategoriasRepository>
    {
        public GetCategoriaByIDQueryHandler(ICategoriasRepository categoriasRepository)
            : base(categoriasRepository, CategoriasErrors.CategoriaNaoEncontrada)
        {

        }

        public override async Task<Domain.Shared.Result<Categoria>> Handle(GetCategoriaByIDQuery request, CancellationToken cancellationToken)
        {
            var result = await base.Handle(request, cancellationToken);
            // result.Dados is read only inside this success branch, so a failed lookup never
            // reaches dsc_Categoria.
            if (result.Sucesso)
                _repository.AddLogsOperacao([Domain.DomainMessages.LogOperacao.Categorias.CategoriasLogOperacao.GetByIDFeito(result.Dados.id_Categoria, result.Dados.dsc_Categoria)], Domain.Enums.FuncoesEnum.Categorias);
            return result;
        }
    }
}
