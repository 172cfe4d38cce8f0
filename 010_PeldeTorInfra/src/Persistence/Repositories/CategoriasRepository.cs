/*
 * Reads and writes categories through the context field inherited from BaseRepository. It adds
 * checks for duplicate descriptions, a visitor flag and unknown ids, plus name lookups and loading
 * a category with its operators. AdicionarCategoriaNovaAosAdminsAsync links a category id to every
 * operator holding the Admin function and saves immediately, so that category must already exist.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
 
namespace PeldeTor.Infra.Persistence.Repositories
{
    public class CategoriasRepository : BaseRepository<Categoria>, ICategoriasRepository
    {
        public CategoriasRepository(IPeldeTorContext context) : base(context) { }


        /// <summary>
        /// Returns true when no other category uses the description. When id_categoria is given,
        /// that row is excluded, so renaming category 5 to its own name "X" passes, while category
        /// 7 already holding "X" makes it false. Without an id, any match fails.
        /// </summary>
        public async Task<bool> ValidarDescricaoAsync(string descricao, int? id_categoria, CancellationToken cancellationToken)
        {

            if (id_categoria is not null)
            {
                List<Categoria>? r = await QueryAsync(c => c.id_Categoria != id_categoria && c.dsc_Categoria == descricao, cancellationToken);

                if (r != null && r.Count > 0)
                {
                    return false;
                }
            }
            else
            {
                List<Categoria>? r = await QueryAsync(c => c.dsc_Categoria == descricao, cancellationToken);

                if (r != null && r.Count > 0)
                {
                    return false;
                }
            }

            return true;
        }

        public async Task<bool> CategoriaVisitanteAsync(int id, CancellationToken cancellationToken)
        {
            // True only if the category exists and its ind_Visitante equals 1. A missing id or any
            // other flag value gives false.
            return await AnyAsync(c => c.id_Categoria == id && c.ind_Visitante == 1, cancellationToken);
        }

        public async Task<List<int>> CategoriasInvalidasAsync(List<int> ids)
        {
            // Loads every category id into memory, then keeps the requested ids not found there.
            // For example, ids [1,2,9] with existing [1,2,3] returns [9]. Except also drops
            // duplicates from the input.
            List<int> existentes = await _context.Categorias.Select(c => c.id_Categoria).ToListAsync();

            // Retorna os IDs que não existem na tabela Categorias
            return ids.Except(existentes).ToList();
        }

        public async Task<List<string>> GetNomeCategoriasAsync(List<int> ids)
        {
            // Unknown ids are simply skipped, and names are not ordered to match the input ids, so
            // the result can be shorter than the input.
            return await _context.Categorias
                .Where(c => ids.Contains(c.id_Categoria))
                .Select(c => c.dsc_Categoria)
                .ToListAsync();
        }

        public async Task AdicionarCategoriaNovaAosAdminsAsync(int id, CancellationToken cancellationToken)
        {
            // Busca todos os Admins
            List<Operador> operadoresAdmins = await _context.Operadores
                .Include(o => o.FuncoesOperador)
                .Where(o => o.FuncoesOperador != null && o.FuncoesOperador.Where(f=>f.Funcao != null && f.Funcao.dsc_CodigoFuncional == FuncoesEnum.Admin.ToString()).Any())
                .ToListAsync(cancellationToken);

             var categoriasOperador = new List<CategoriaOperador>();

            if (operadoresAdmins != null && operadoresAdmins.Count > 0) 
            {
                foreach (Operador item in operadoresAdmins)
                {
                    // Each admin gets one link row with the four trailing arguments all set to 1.
                    categoriasOperador.Add(CategoriaOperador.Create(id, item.id_Operador,1, 1, 1, 1));
                }
            }

            // With no admins, an empty range is added and SaveChangesAsync still runs.
            await _context.CategoriaOperador.AddRangeAsync(categoriasOperador);

            await _context.SaveChangesAsync(cancellationToken);
        }


        public async Task<Categoria?> GetCategoriaComOperadoresAsync(int id, CancellationToken cancellationToken)
        {
            // Returns null for an unknown id. Operadores is loaded in the same query.
            return await _context.Categorias
                .Include(c => c.Operadores)
                .Where(c => c.id_Categoria == id)
                .FirstOrDefaultAsync(cancellationToken);
        }

    }
}
