/*
 * Reads and deletes facial pending records. Reads fetch up to 50 records for one facial device,
 * with the person and their areas, photos, cards and accesses loaded eagerly. Both methods open
 * their own context from the stored connection strings instead of the context handed to the base
 * class.
 */
using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Infra.Settings;

namespace PeldeTor.Infra.Persistence.Repositories;

public class PendenciasFacialRepository : BaseRepository<PendenciasFacial>, IPendenciasFacialRepository
{
    /// <summary>
    /// Used to build a new context on each call, which is disposed when that call ends.
    /// </summary>
    private readonly ConnectionStrings _connectionStrings;

    public PendenciasFacialRepository(
        IPeldeTorContext context,
        ConnectionStrings connectionStrings) : base(context)
    {
        _connectionStrings = connectionStrings;
    }
    public async Task<List<PendenciasFacial>> GetPendenciasByEquipamentosAsync(int id_Facial, CancellationToken cancellationToken)
    {
        using (PeldeTorContext context = new PeldeTorContext(_connectionStrings))
        {
            return await context.PendenciasFacial
                            .Include(p => p.Pessoa) // Carregar entidade Pessoa
                            .DefaultIfEmpty()
                            .Include(p => p.Pessoa.Areas) // Carregar lista de entidades Areas
                            .Include(p => p.Pessoa.Fotos) // Carregar lista de entidades Foto
                            .Include(p => p.Pessoa.Cartoes) // Carregar lista de entidades Cartao
                            .Include(p => p.Pessoa.Acessos) // Carregar lista de entidades Acesso
                            .Where(p => p.id_Facial == id_Facial)
                            .Take(50)
                            .ToListAsync(cancellationToken);
        }
    }

    public override void Delete(List<PendenciasFacial> entities)
    {
        using (PeldeTorContext _context = new PeldeTorContext(_connectionStrings))
        {
            foreach (var item in entities)
            {
                // Clears the person link so that only the pending rows are attached to the new
                // context and removed.
                item.Pessoa = default;

            }
            _context.PendenciasFacial.RemoveRange(entities);
            // Saves immediately, so the deletion is committed before the method returns.
            _context.SaveChanges();
        }
    }
}
