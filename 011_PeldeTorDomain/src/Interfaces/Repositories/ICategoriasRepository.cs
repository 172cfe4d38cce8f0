/*
 * Category repository that adds description validation, a visitor-category check by id, bulk
 * checks and name lookups over id lists, and a category loaded with its operators.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface ICategoriasRepository : IBaseRepository<Categoria>
    {
        Task<bool> ValidarDescricaoAsync(string descricao, int? id_categoria, CancellationToken cancellationToken);
        Task<bool> CategoriaVisitanteAsync(int id, CancellationToken cancellationToken);
        /// <summary>
        /// CategoriasInvalidasAsync and GetNomeCategoriasAsync take no cancellation token.
        /// </summary>
        Task<List<int>> CategoriasInvalidasAsync(List<int> ids);
        Task<List<string>> GetNomeCategoriasAsync(List<int> ids);
        Task AdicionarCategoriaNovaAosAdminsAsync(int id, CancellationToken cancellationToken);
        Task<Categoria> GetCategoriaComOperadoresAsync(int id, CancellationToken cancellationToken);
    }
}
