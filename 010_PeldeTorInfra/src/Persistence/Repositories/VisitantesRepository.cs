/*
 * Reads visitors by PIN and counts them, querying the context's Visitantes set even though the
 * base repository is typed on Pessoa. Both PIN lookups load the visitor with its Funcionarios.
 */
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Threading;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Models.Pessoas;

namespace PeldeTor.Infra.Persistence.Repositories
{
    public class VisitantesRepository : BaseRepository<Pessoa>, IVisitantesRepository
    {
        public VisitantesRepository(IPeldeTorContext context) : base(context) { }

        public async Task<List<Funcionario>> GetVisitadosByPINAsync(string PIN, CancellationToken cancellationToken)
        {
            // Takes the first visitor with this PIN. If none is found, or it has no Funcionarios
            // collection, the method returns a new empty list instead of null.
            var response = await _context.Visitantes.Include(v => v.Funcionarios).Where(v => v.PIN == PIN).FirstOrDefaultAsync(cancellationToken);

            if(response != null && response.Funcionarios != null)
            {
                return response.Funcionarios.ToList();
            }

            return new List<Funcionario>();
        }

        public async Task<Visitante> GetVisitanteByPINAsync(string PIN, CancellationToken cancellationToken)
        {
            // Returns null when no visitor has this PIN.
            var response = await _context.Visitantes.Include(v => v.Funcionarios).Where(v => v.PIN == PIN).FirstOrDefaultAsync(cancellationToken);

            return response;
        }

        /// <summary>
        /// Counts rows in Visitantes, so callers get the visitor total whatever the base CountAsync
        /// counts.
        /// </summary>
        public override async Task<long> CountAsync()
        {
            return await _context.Visitantes.CountAsync();
        }
    }
}
