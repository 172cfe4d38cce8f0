/*
 * Lists the facial devices linked to one area by going from the area through its
 * AreasEquipamentosFaciais join rows to each row's EquipamentoFacial, then flattening them into
 * one list; an unknown area yields an empty list.
 */
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Infra.Persistence.Repositories
{
    public class AreaEquipamentoFacialRepository : BaseRepository<AreaEquipamentoFacial>, IAreaEquipamentoFacialRepository
    {
        public AreaEquipamentoFacialRepository(IPeldeTorContext context) : base(context) { }

        public async Task<List<EquipamentoFacial>> GetEquipamentosFaciaisAssociadosAsync(int id_Area, CancellationToken cancellationToken)
        => await _context.Areas
                 .Where(a => a.id_Area == id_Area && a.AreasEquipamentosFaciais != null)
                 .Select(a => a.AreasEquipamentosFaciais.Select(a => a.EquipamentoFacial))
                 .SelectMany(e => e)
                 .ToListAsync(cancellationToken);

    }
}
