/*
 * Checks that a company description is not already taken, using the inherited QueryAsync helper.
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
    public class EmpresasRepository : BaseRepository<Empresa>, IEmpresasRepository
    {
        public EmpresasRepository(IPeldeTorContext context) : base(context) { }


        /// <summary>
        /// Returns false as soon as any other company has the same description. Passing the
        /// company's own id excludes that row, so saving an unchanged name on update returns true.
        /// </summary>
        public async Task<bool> ValidarDescricaoAsync(string descricao, int? id_empresa, CancellationToken cancellationToken)
        {
            if (id_empresa is not null)
            {
                List<Empresa>? r = await QueryAsync(e => e.id_Empresa != id_empresa && e.dsc_Empresa == descricao, cancellationToken);

                if (r != null && r.Count > 0)
                {
                    return false;
                }
            }
            else
            {
                List<Empresa>? r = await QueryAsync(e => e.dsc_Empresa == descricao, cancellationToken);

                if (r != null && r.Count > 0)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
