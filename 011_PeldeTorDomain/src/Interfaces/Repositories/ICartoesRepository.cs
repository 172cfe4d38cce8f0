/*
 * Card repository that adds paged filtering, lookups by id, internal code and PIN, statistics,
 * expired cards, a write by id, and the choice of a random card by a visitor flag.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Models.Relatorios;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface ICartoesRepository : IBaseRepository<Cartao>
    {
        /// <summary>
        /// Type and active flag are optional filters and start and limit page the result. The tuple
        /// pairs the card list with an int, and no cancellation token is taken.
        /// </summary>
        Task<Tuple<List<Cartao>, int>> FiltrarCartoesAsync(TipoCartaoEnum? tipo, int start, int limit, short? ativo);
        Task<bool> CartaoDisponivelAsync(int id, CancellationToken cancellationToken);
        /// <summary>
        /// The AsNoTracking lookups go by id or by Dsc_Interno; GetCartoesByPINAsync returns a
        /// list, since one PIN can match several cards.
        /// </summary>
        Task<Cartao> GetByIdAsNoTrackingAsync(int id, CancellationToken cancellationToken);
        Task<Cartao> GetByDsc_InternoAsNoTrackingAsync(string Dsc_Interno, CancellationToken cancellationToken);
        Task<List<Cartao>> GetCartoesByPINAsync(string PIN, CancellationToken cancellationToken);
        Task<Cartao> GetCartaoComPessoaAsync(int id, CancellationToken cancellationToken);
        Task<EstatisticasCartoes> GetEstatisticasCartoesAsync(CancellationToken cancellationToken);
        Task<List<Cartao>> GetExpiradosAsync(CancellationToken cancellationToken);
        Task BaixarCartaoAsync(int id, CancellationToken cancellationToken);
        Task<Cartao> GetCartaoAleatorioAsync(bool visitante, CancellationToken cancellationToken);
    }
}
