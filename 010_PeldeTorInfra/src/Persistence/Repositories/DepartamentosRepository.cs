/*
 * Checks department description uniqueness using the inherited QueryAsync helper. Callers use it
 * before saving so that two departments cannot share a name.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.EntityFrameworkCore;

using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Infra.Persistence.Repositories
{
    public class DepartamentosRepository : BaseRepository<Departamento>, IDepartamentosRepository
    {
        public DepartamentosRepository(IPeldeTorContext context) : base(context) { }


        /// <summary>
        /// Returns true when no other department holds the description. When an id is given, that
        /// department's own row is ignored, so an unchanged name on update passes; without an id,
        /// any existing match fails.
        /// </summary>
        public async Task<bool> ValidarDescricaoAsync(string descricao, int? id_departamento, CancellationToken cancellationToken)
        {
            if (id_departamento is not null)
            {
                List<Departamento>? r = await QueryAsync(d => d.id_Departamento != id_departamento && d.dsc_Departamento == descricao, cancellationToken);

                if (r != null && r.Count > 0)
                {
                    return false;
                }
            }
            else
            {
                List<Departamento>? r = await QueryAsync(d => d.dsc_Departamento == descricao, cancellationToken);

                if (r != null && r.Count > 0)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
