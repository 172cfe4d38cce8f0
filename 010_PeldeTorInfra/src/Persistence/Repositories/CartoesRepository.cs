/*
 * Card repository queries over the context's Cartoes set: paged filtering, availability checks,
 * lookups with or without change tracking and with the holder loaded, free and in-use counts per
 * type, expiry, unassigning a card and picking a random free one. Across these queries, a card
 * with a PIN counts as in use and a null PIN as free. Validity dates are compared as "yyyyMMdd"
 * text, whose sort order matches date order. BaixarCartaoAsync is the only method here that saves
 * changes.
 */
using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Models.Relatorios;

namespace PeldeTor.Infra.Persistence.Repositories
{
    public class CartoesRepository : BaseRepository<Cartao>, ICartoesRepository
    {
        public CartoesRepository(IPeldeTorContext context)
            : base(context) { }

        /// <summary>
        /// A null tipo or ativo skips that filter. Sorting by dsc_Interno before Skip/Take keeps
        /// pages consistent. For example, start 20 and limit 10 with 35 matches returns the 21st to
        /// 30th rows and the count 35.
        /// </summary>
        public async Task<Tuple<List<Cartao>, int>> FiltrarCartoesAsync(TipoCartaoEnum? tipo, int start, int limit, short? ativo)
        {
            // The enum values are cast to int so they compare with the integer columns in the
            // translated query.
            var query = _context.Cartoes.Where(c => (tipo == null || c.id_TipoCartao == (int)tipo) && (ativo == null || c.ind_Ativo == (int)ativo)).OrderBy(c => c.dsc_Interno);

            // The count runs on the unpaged query, so it is the total number of matches rather
            // than the size of the page.
            int contador = await query.CountAsync();

            var cartoes = await query.Skip(start).Take(limit).ToListAsync();

            return new Tuple<List<Cartao>, int>(cartoes, contador);
        }

        public async Task<bool> CartaoDisponivelAsync(int id, CancellationToken cancellationToken)
        {
            // Available means the card exists, has no PIN and has ind_Ativo equal to 0. An unknown
            // id gives false.
            return await AnyAsync(c => c.id_Cartao == id && c.PIN == null && c.ind_Ativo == 0, cancellationToken);
        }

        public async Task<Cartao?> GetByIdAsNoTrackingAsync(int id, CancellationToken cancellationToken)
        {
            // The result is not tracked, so edits made to it are not picked up by a later
            // SaveChangesAsync.
            return await _context.Cartoes.AsNoTracking().Where(c => c.id_Cartao == id).FirstOrDefaultAsync(cancellationToken);
        }

        public async Task<Cartao?> GetByDsc_InternoAsNoTrackingAsync(string dsc_Interno, CancellationToken cancellationToken)
        {
            return await _context.Cartoes.AsNoTracking().Where(c => c.dsc_Interno == dsc_Interno).FirstOrDefaultAsync(cancellationToken);
        }

        /// <summary>
        /// Every card carrying the PIN is returned, so the list can hold more than one card or be
        /// empty.
        /// </summary>
        public async Task<List<Cartao>> GetCartoesByPINAsync(string PIN, CancellationToken cancellationToken)
        {
            // The holder goes with what a facial send reads (areas, accesses, photos): BaixarCartao
            // sends them to the terminals when it enables their permanent card.
            return await _context.Cartoes.Include(c => c.Pessoa.Areas).Include(c => c.Pessoa.Acessos).Include(c => c.Pessoa.Fotos)
                .Where(c => c.PIN == PIN).ToListAsync(cancellationToken);
        }

        public async Task<Cartao?> GetCartaoComPessoaAsync(int id, CancellationToken cancellationToken)
        {
            return await _context.Cartoes.Include(c => c.Pessoa).Where(c => c.id_Cartao == id).FirstOrDefaultAsync(cancellationToken);
        }

        public async Task<EstatisticasCartoes> GetEstatisticasCartoesAsync(CancellationToken cancellationToken)
        {
            EstatisticasCartoes estatisticasCartoes = new();

            // Each of the eight assignments below is a separate count query on the database, one
            // free count and one in-use count per card type.
            estatisticasCartoes.permanenteLivre = await _context.Cartoes.Where(c => c.id_TipoCartao == (int)TipoCartaoEnum.Permanentes && c.PIN == null).CountAsync(cancellationToken);
            estatisticasCartoes.permanenteUso = await _context.Cartoes.Where(c => c.id_TipoCartao == (int)TipoCartaoEnum.Permanentes && c.PIN != null).CountAsync(cancellationToken);
            estatisticasCartoes.provisorioLivre = await _context.Cartoes.Where(c => c.id_TipoCartao == (int)TipoCartaoEnum.Provisorio && c.PIN == null).CountAsync(cancellationToken);
            estatisticasCartoes.provisorioUso = await _context.Cartoes.Where(c => c.id_TipoCartao == (int)TipoCartaoEnum.Provisorio && c.PIN != null).CountAsync(cancellationToken);
            estatisticasCartoes.visitantesLivre = await _context.Cartoes.Where(c => c.id_TipoCartao == (int)TipoCartaoEnum.Visitante && c.PIN == null).CountAsync(cancellationToken);
            estatisticasCartoes.visitantesUso = await _context.Cartoes.Where(c => c.id_TipoCartao == (int)TipoCartaoEnum.Visitante && c.PIN != null).CountAsync(cancellationToken);
            estatisticasCartoes.veiculoLivre = await _context.Cartoes.Where(c => c.id_TipoCartao == (int)TipoCartaoEnum.Veiculo && c.PIN == null).CountAsync(cancellationToken);
            estatisticasCartoes.veiculoUso = await _context.Cartoes.Where(c => c.id_TipoCartao == (int)TipoCartaoEnum.Veiculo && c.PIN != null).CountAsync(cancellationToken);

            return estatisticasCartoes;
        }

        public async Task<List<Cartao>> GetExpiradosAsync(CancellationToken cancellationToken)
        {
            string data = DateTime.Now.ToString("yyyyMMdd");
            // A card is expired when it still has a PIN and its validity text sorts before
            // today's. A card that is valid through today is not included.
            return await _context.Cartoes.Include(c => c.Pessoa).Where(c => data.CompareTo(c.dt_Validade) > 0 && c.PIN != null).ToListAsync(cancellationToken);
        }

        public async Task BaixarCartaoAsync(int id, CancellationToken cancellationToken)
        {
            // The card is loaded with tracking so that the changes Desassociar makes are written
            // by the save below. An unknown id does nothing and raises no error.
            var cartao = await _context.Cartoes.Where(c => c.id_Cartao == id).FirstOrDefaultAsync(cancellationToken);
            if (cartao != null)
            {
                cartao.Desassociar();
                await _context.SaveChangesAsync(cancellationToken);
            }
        }

        public async Task<Cartao?> GetCartaoAleatorioAsync(bool visitante, CancellationToken cancellationToken)
        {
            string data = DateTime.Now.ToString("yyyyMMdd");
            int tipoCartao = visitante ? (int)TipoCartaoEnum.Visitante : (int)TipoCartaoEnum.Permanentes;
            // Candidates must match the chosen type, have no PIN, have ind_Ativo equal to 0 and
            // have a validity that is not before today. All of them are loaded into memory before
            // one is picked.
            var cartoesDisponiveis = await _context.Cartoes.AsNoTracking().Where(c => c.id_TipoCartao == tipoCartao && c.PIN == null && c.ind_Ativo == 0 && c.dt_Validade != null && c.dt_Validade.CompareTo(data) >= 0).ToListAsync(cancellationToken);
            if (cartoesDisponiveis.Any())
            {
                var random = new Random();
                // Next(Count) returns a value from 0 to Count-1, so the index is always valid. For
                // example, three candidates give 0, 1 or 2.
                int randomIndice = random.Next(cartoesDisponiveis.Count);

                var cartaoAleatorio = cartoesDisponiveis[randomIndice];
                return cartaoAleatorio;
            }

            return null;
        }
    }
}
