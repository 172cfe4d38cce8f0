using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Infra.Persistence.Repositories
{
    public class CategoriaOperadorRepository : BaseRepository<CategoriaOperador>, ICategoriaOperadorRepository
    {
        public CategoriaOperadorRepository(IPeldeTorContext context)
            : base(context) { }

        public async Task<List<CategoriaOperador>> GetCategoriasComPermissoesOperador(int operador, CancellationToken cancellationToken)
        {
            // The left join keeps every category even when this operator has no permission row for
            // it, in which case id_Operador and Permissao come back null. Categories with an id of
            // 0 or below are excluded.
            string script =
                @"
                select
                    co.id_CategoriaOperador ,
                    co.dsc_CategoriaOperador ,
                    po.id_Operador ,
                    po.Permissao
                from
                    TAB_CATEGORIA_OPERADOR co 
                left join TAB_PERMISSAO_POR_OPERADOR po on (po.id_CategoriaOperador = co.id_CategoriaOperador and po.id_Operador = @op)
                where
                    co.id_CategoriaOperador > 0
                order by co.dsc_CategoriaOperador";
            // The operator id is sent as the bound parameter @op rather than being built into the
            // SQL text.
            var parametros = new { op = operador };
            return await _context.QueryAsync<CategoriaOperador>(script, parametros, cancellationToken);
        }
    }
}
