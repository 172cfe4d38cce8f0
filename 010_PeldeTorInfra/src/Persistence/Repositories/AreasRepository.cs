/*
 * Reads and checks Area records. Description uniqueness and ID lookups work as in the other
 * repositories, and the by-ID fetch loads each area with its device links. The headcount report
 * instead runs raw SQL through the injected query service, reads the rows with a data reader, and
 * closes the connection afterward.
 */
using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Models.Areas;
using PeldeTor.Domain.Interfaces.Services;
using System.Data;

namespace PeldeTor.Infra.Persistence.Repositories
{
    public class AreasRepository : BaseRepository<Area>, IAreasRepository
    {
        private IExeQueryService _exeQueryService;
        public AreasRepository(IPeldeTorContext context, IExeQueryService exeQueryService) : base(context) 
        {
            _exeQueryService = exeQueryService;
        }

        /// <summary>
        /// Same rule as for accesses: returns true only if no area other than id_area has this
        /// description.
        /// </summary>
        public async Task<bool> ValidarDescricaoAsync(string descricao, int? id_area, CancellationToken cancellationToken)
        {
            List<Area> areas;
            if (id_area.HasValue)
            {
                areas = await QueryAsync(a => a.id_Area != id_area && a.dsc_Area == descricao, cancellationToken);
            }
            else
            {
                areas = await QueryAsync(a => a.dsc_Area == descricao, cancellationToken);
            }

            if (areas is not null && areas.Count > 0)
            {
                return false;
            }

            return true;
        }

        public async Task<List<Area>> GetByIDsAsync(List<int> IDs, CancellationToken cancellationToken)
        {
            return await _context.Areas.Where(a => IDs.Contains(a.id_Area)).ToListAsync(cancellationToken);
        }

        /// <summary>
        /// empresa and categoria each add a column, a join and a matching filter in the count
        /// subquery. For example, with empresa true and categoria false, each row is one area and
        /// company pair with the number of people in that area at that company.
        /// </summary>
        public async Task<List<PessoasPorArea>> GetTotalPessoasPorAreaAsync(bool empresa, bool categoria, CancellationToken cancellationToken)
        {
            List<PessoasPorArea> retorno = new List<PessoasPorArea>();

            // The outer query yields one row per person, so distinct merges repeated combinations.
            // A person with no current area gives a null Area, and that row counts 0, because
            // comparing with null never matches.
            string sql = $@"select distinct a.dsc_Area as Area {(empresa ? ", e.dsc_Empresa as Empresa" : "")} {(categoria ? ",c.dsc_Categoria as Categoria" : "")},
                            (select COUNT(*) from tb_Pessoa p where p.id_AreaAtual = a.id_Area {(empresa ? "and p.id_Empresa = e.id_Empresa" : "")} {(categoria ? "and p.id_Categoria = c.id_Categoria" : "")}) as Quantidade 
                            from tb_Pessoa p left join tb_Area a on p.id_AreaAtual = a.id_Area
                            {(empresa ? "left join tb_Empresa e on p.id_Empresa = e.id_Empresa" : "")}
                            {(categoria ? "left join tb_Categoria c on p.id_Categoria = c.id_Categoria" : "")}
                            order by Quantidade desc";

            var (conn, reader) = await _exeQueryService.GetConnectionAndReader(sql);

            while (reader.Read())
            {
                // Optional columns are read only when their flag is set, since otherwise the
                // result has no such column; null values become empty strings.
                retorno.Add(new PessoasPorArea
                {
                    Categoria = categoria && reader["Categoria"] != DBNull.Value ? (string)reader["Categoria"] : "",
                    Area = reader["Area"] != DBNull.Value ? (string)reader["Area"] : "",
                    Empresa = empresa && reader["Empresa"] != DBNull.Value ? (string)reader["Empresa"] : "",
                    Quantidade = Convert.ToInt32(reader["Quantidade"])
                });
            }
            await conn.CloseAsync();

            return retorno;
        }

        public override async Task<Area?> GetByIdAsync(object id, CancellationToken cancellationToken)
        {
            // The dynamic cast converts id at run time, so a value that cannot become an int fails
            // here.
            int id_Area = (dynamic)id;
            return await _context.Areas.Include(a => a.AreasEquipamentosFaciais).Where(a => a.id_Area == id_Area).FirstOrDefaultAsync(cancellationToken);
        }
    }
}
