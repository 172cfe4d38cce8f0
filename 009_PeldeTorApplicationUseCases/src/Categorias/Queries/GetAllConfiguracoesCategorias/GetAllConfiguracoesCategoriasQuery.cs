/*
 * Parameterless query for category configurations. Its handler adds no logic of its own and relies
 * on GetAllHandler, giving it NenhumaConfiguracaoCategoriaCadastrada as its error.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Categorias.Queries.GetAllConfiguracoesCategorias
{
    public record GetAllConfiguracoesCategoriasQuery : IQuery<List<ConfiguracaoCategoria>>
    {
        public GetAllConfiguracoesCategoriasQuery()
        {

        }
    }

    /// <summary>
    /// The primary constructor forwards the repository and the error straight to the base class.
    /// </summary>
    internal class GetAllConfiguracoesCategoriasQueryHandler(
        IConfiguracaoCategoriaRepository repository) : GetAllHandler<ConfiguracaoCategoria, GetAllConfiguracoesCategoriasQuery, IConfiguracaoCategoriaRepository>(repository, CategoriaConfiguracaoErrors.NenhumaConfiguracaoCategoriaCadastrada)
    {

    }
}
