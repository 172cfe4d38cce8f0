/*
 * Reads and writes people (staff and visitors) through the EF Core context, and keeps each query
 * to the current operator where it filters by category permissions. Loaders by PIN differ only in
 * which navigations they include and in tracking. Listing and statistics build LINQ queries that
 * EF turns into counts and paged selects. Bulk moves between companies, categories and departments
 * run raw UPDATEs. A facial-device import maps Dahua or Hikvision JSON into new people and can
 * hand each one a free or newly created card, leaving everything pending in the context for a
 * later save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.Cartoes;
using PeldeTor.Domain.Models.EquipamentosFaciais;
using PeldeTor.Domain.Models.Pessoas;
using PeldeTor.Domain.Models.Relatorios;

namespace PeldeTor.Infra.Persistence.Repositories
{
    public class PessoasRepository : BaseRepository<Pessoa>, IPessoasRepository
    {
        /// <summary>
        /// Operator whose category read rights limit FiltrarPessoasAsync; it is fixed for the
        /// lifetime of this repository instance.
        /// </summary>
        private readonly int _operadorID;
        private readonly IExeQueryService _exeQueryService;

        public PessoasRepository(IPeldeTorContext context, IOperadoresRepository operadoresRepository, IExeQueryService exeQueryService ) : base(context)
        {
            // `.Value` throws InvalidOperationException if GetOperadorID returns null, so the
            // repository can only be built once an operator is known.
            _operadorID = operadoresRepository.GetOperadorID().Value;
            _exeQueryService = exeQueryService;
        }
        /// <summary>
        /// The id must be a string PIN; any other type throws InvalidCastException on the cast. The
        /// result is tracked, so changes made to it are written by the next SaveChangesAsync.
        /// </summary>
        public override async Task<Pessoa> GetByIdAsync(object id, CancellationToken cancellationToken)
        {
            var PIN = (string)id;
            return await _context.Pessoas
                .Include(p => p.Cartoes)
                .Include(p => p.Fotos)
                .Include(p => p.Documentos)
                .Include(p => p.Acessos)
                .Include(p => p.Areas)
                .Include(p => p.Veiculos)
                .Include(p => p.CamposConfig)
                .Where(p => p.PIN == PIN).FirstOrDefaultAsync(cancellationToken);
        }

        /// <summary>
        /// Same as GetByIdAsync but without Fotos, which keeps photo data out of the query.
        /// </summary>
        public override async Task<Pessoa> GetByIdSemFotoAsync(object id, CancellationToken cancellationToken)
        {
            var PIN = (string)id;
            // An empty PIN returns null without querying. A null PIN is not caught here and goes
            // on to the query.
            if(PIN == "")
            {
                return null;
            }
            return await _context.Pessoas
            .Include(p => p.Cartoes)                                     
            .Include(p => p.Documentos)
            .Include(p => p.Acessos)
            .Include(p => p.Areas)
            .Include(p => p.Veiculos)
            .Include(p => p.CamposConfig)
            .Where(p => p.PIN == PIN).FirstOrDefaultAsync(cancellationToken);
        }
        
        /// <summary>
        /// AsNoTracking returns a detached graph: edits to it are not saved unless it is attached
        /// again.
        /// </summary>
        public async Task<Pessoa> GetByIdNoTrackingAsync(object id, CancellationToken cancellationToken)
        {
            var PIN = (string)id;
            return await _context.Pessoas.AsNoTracking()
                .Include(p => p.Cartoes)
                .Include(p => p.Fotos)
                .Include(p => p.Documentos)
                .Include(p => p.Acessos)
                .Include(p => p.Areas)
                .Include(p => p.Veiculos)
                .Include(p => p.CamposConfig)
                .Where(p => p.PIN == PIN).FirstOrDefaultAsync(cancellationToken);
        }

        /// <summary>
        /// Passing the person's own PIN leaves out their own documents, so editing a person does
        /// not flag their current number as taken. With a null PIN every person's documents count.
        /// Rows with a null number never match.
        /// </summary>
        public async Task<bool> DocumentoEmUsoAsync(string documento, string PIN)
        {
            return await _context.PessoasDocumentos.Where(d => d.dsc_NumDocumento != null && d.dsc_NumDocumento == documento && (PIN != null ? d.PIN != PIN : true)).AnyAsync();
        }

        public async Task<Tuple<List<Pessoa>, int>> FiltrarPessoasAsync(TipoFiltroEnum? tipoFiltro, int? visitante, string filtro, int? categoria, int? empresa, int? departamento, int? area, bool? cartao, string tipoCartao, bool? foto, int start, int limit)
        {
            // The base query already carries all includes and the optional text filter. Everything
            // below narrows it further.
            var result = GetPessoasQuery(tipoFiltro, filtro);           
            
            // "1;3" becomes [1, 3]. A non-numeric part makes int.Parse throw FormatException
            // before any query runs.
            var tipoCartaoSplit = tipoCartao != null ? tipoCartao.Split(';').Select(t => int.Parse(t)).ToList() : null;

            // The join keeps only people whose category has a CategoriaOperador row for this
            // operator with ind_Ler equal to 1. Each nullable argument adds no condition when it
            // is null. With cartao true and tipoCartao set, the person needs at least one card
            // whose type is in the list.
            var query = result.Join(_context.CategoriaOperador, p => p.id_Categoria, co => co.id_Categoria, (p, co) => new { p, co })
            .Where(p => p.co.id_Operador == _operadorID && p.co.ind_Ler == 1
                && (visitante != null ? p.p.ind_Visitante == (int)visitante : true)
                && (categoria != null ? p.p.id_Categoria == categoria : true)
                && (empresa != null ? p.p.id_Empresa == empresa : true)
                && (departamento != null ? p.p.id_Departamento == departamento : true)
                && (area != null ? p.p.id_AreaAtual == area : true)
                && (cartao == true ? (p.p.Cartoes != null && p.p.Cartoes.Count > 0 && (tipoCartaoSplit != null ? p.p.Cartoes.Where(c => tipoCartaoSplit.Contains(c.id_TipoCartao)).Any() : true)) : true)
                && (cartao == false ? (p.p.Cartoes == null || p.p.Cartoes.Count == 0) : true)
                && (foto == true ? (p.p.Fotos != null && p.p.Fotos.Count > 0) : true)
                && (foto == false ? (p.p.Fotos == null || p.p.Fotos.Count == 0) : true)
            ).OrderByDescending(p => p.p.dt_Alteracao).Select(p => p.p);
            
            // The same query runs twice: once for the page and once for the total. The total
            // ignores start and limit. For example, start 20 and limit 10 over 35 matches returns
            // 10 people and 35.
            return new Tuple<List<Pessoa>, int>(await query.Skip(start).Take(limit).ToListAsync(), await query.CountAsync());
        }

        /// <summary>
        /// Loads every active person with cards, photos, accesses and areas, but no documents or
        /// vehicles.
        /// </summary>
        public async Task<List<Pessoa>> GetAllAtivosAsync(CancellationToken cancellationToken)
        {
            return await _context.Pessoas
                .Include(p => p.Cartoes)
                .Include(p => p.Fotos)
                .Include(p => p.Acessos)                
                .Include(p => p.Areas)                                       
                .Where(p => p.ind_Ativo == 1)
                .ToListAsync(cancellationToken);
        }
        
        /// <summary>
        /// PINs becomes an IN list in SQL. PINs that match no person are simply absent from the
        /// result.
        /// </summary>
        public async Task<List<Pessoa>> GetByPINsAsync(List<string> PINs, CancellationToken cancellationToken)
        {
            return await _context.Pessoas
                .Include(p => p.Cartoes)
                .Include(p => p.Fotos)
                .Include(p => p.Acessos)                
                .Include(p => p.Areas)                
                .Include(p => p.Veiculos)
                .Include(p=> p.CamposConfig)
                .Where(p => PINs.Contains(p.PIN)).ToListAsync(cancellationToken);
        }

        /// <summary>
        /// Returns true when no other person has this phone. A non-null PIN leaves that person out,
        /// so keeping one's own number is valid.
        /// </summary>
        public async Task<bool> ValidarTelefoneAsync(string telefone, string PIN, CancellationToken cancellationToken)
        {
            List<Pessoa> query = PIN != null ? await QueryAsync(p => p.PIN != PIN && p.dsc_Telefone == telefone, cancellationToken) : await QueryAsync(p => p.dsc_Telefone == telefone, cancellationToken);
            if (query != null && query.Count > 0) { return false; }
            return true;
        }
        /// <summary>
        /// Same rule as ValidarTelefoneAsync, applied to dsc_Email.
        /// </summary>
        public async Task<bool> ValidarEmailAsync(string email, string PIN, CancellationToken cancellationToken)
        {
            List<Pessoa> query = PIN != null ? await QueryAsync(p => p.PIN != PIN && p.dsc_Email == email, cancellationToken) : await QueryAsync(p => p.dsc_Email == email, cancellationToken);
            if (query != null && query.Count > 0) { return false; }
            return true;
        }

        public async Task DeletarDadosSensiveisAsync(string PIN, CancellationToken cancellationToken)
        {
            // Loads the tracked person so that the changes DeletarDadosSensiveis makes on it are
            // picked up by SaveChangesAsync. The PIN must exist, since the result is used without
            // a null check.
            var pessoa = await GetByIdAsync(PIN, cancellationToken);
            pessoa.DeletarDadosSensiveis();
            await _context.SaveChangesAsync(cancellationToken);
        }

        public async Task<EstatisticasPessoas> GetEstatisticasPessoasAsync(int? categoria, CancellationToken cancellationToken)
        {
            // Without a category, the total counts every person, as the counts below do (this
            // repository's CountAsync counts staff only). With a category, it counts people in
            // that category.
            long Total = categoria == null ? await _context.Pessoas.CountAsync(cancellationToken) : await _context.Pessoas.Where(p => p.id_Categoria == categoria).Select(p => p.PIN).CountAsync(cancellationToken);                        
            // With no people, an empty EstatisticasPessoas is returned and the remaining count
            // queries are skipped.
            if(Total == 0)
            {
                return new EstatisticasPessoas();
            }
            int comCartao = await _context.Pessoas.Where(p => p.Cartoes != null && p.Cartoes.Any() && (categoria != null ? p.id_Categoria == categoria : true)).Select(p => p.PIN).CountAsync(cancellationToken);
            // Derived, not queried: a total of 100 with 60 holding cards gives 40 without.
            long semCartao = Total - comCartao;
            // Counts people holding at least one card whose id_TipoCartao is 2. Such a person is
            // also counted in comCartao.
            int comProvisorio = await _context.Pessoas.Where(p => p.Cartoes != null && p.Cartoes.Any(c => c.id_TipoCartao == 2) && (categoria != null ? p.id_Categoria == categoria : true)).Select(p => p.PIN).CountAsync(cancellationToken);
            int semFoto = await _context.Pessoas.Where(p => (p.Fotos == null || !p.Fotos.Any()) && (categoria != null ? p.id_Categoria == categoria : true)).Select(p => p.PIN).CountAsync(cancellationToken);

            // Foto1, Foto2 and Foto3 count people with a photo at sequence 0, 1 and 2. One person
            // can be counted in several of them.
            var estatisticas = new EstatisticasPessoas
            {
                total = Total,
                comCartao = comCartao,
                comProvisorio = comProvisorio,
                semCartao = semCartao,
                Foto1 = await GetTotalFotosPorSequencia(0, categoria, cancellationToken),
                Foto2 = await GetTotalFotosPorSequencia(1, categoria, cancellationToken),
                Foto3 = await GetTotalFotosPorSequencia(2, categoria, cancellationToken),
                semFoto = semFoto,
            };

            return estatisticas;
        }

        public async Task<int> GetTotalPessoasPorEmpresaAsync(int id_Empresa, CancellationToken cancellationToken)
        {
            return await _context.Pessoas.Where(p => p.id_Empresa == id_Empresa).CountAsync(cancellationToken);
        }
        public async Task<int> GetTotalPessoasPorCategoriaAsync(int id_Categoria, CancellationToken cancellationToken)
        {
            return await _context.Pessoas.Where(p => p.id_Categoria == id_Categoria).CountAsync(cancellationToken);
        }
        public async Task<int> GetTotalPessoasPorDepartamentoAsync(int id_Departamento, CancellationToken cancellationToken)
        {
            return await _context.Pessoas.Where(p => p.id_Departamento == id_Departamento).CountAsync(cancellationToken);
        }
        // These UPDATEs run on the context: ExeQuery takes SELECTs only (SqlQueryValidator). The
        // interpolated values go as parameters.
        public async Task MudarPessoasEmpresaAsync(int id_EmpresaAtual, int? id_EmpresaNova)
        {
            // With no new company the people are deactivated (ind_Ativo = 0) and keep their
            // current id_Empresa.
            if(id_EmpresaNova == null)
            {
                // Raw SQL skips the change tracker, so Pessoa entities already loaded in this
                // context keep their old values.
                await _context.Database.ExecuteSqlAsync($"UPDATE tb_Pessoa set ind_Ativo = 0 WHERE id_Empresa = {id_EmpresaAtual}");
            }
            else
            {
                await _context.Database.ExecuteSqlAsync($"UPDATE tb_Pessoa set id_Empresa = {id_EmpresaNova} WHERE id_Empresa = {id_EmpresaAtual}");
            }
        }
        public async Task MudarPessoasCategoriaAsync(int id_CategoriaAtual, int id_CategoriaNova)
        {
            await _context.Database.ExecuteSqlAsync($"UPDATE tb_Pessoa set id_Categoria = {id_CategoriaNova} WHERE id_Categoria = {id_CategoriaAtual}");
        }
        /// <summary>
        /// Same pattern as MudarPessoasEmpresaAsync: a null target deactivates the department's
        /// people, otherwise they are moved.
        /// </summary>
        public async Task MudarPessoasDepartamentoAsync(int id_DepartamentoAtual, int? id_DepartamentoNovo)
        {
            if (id_DepartamentoNovo == null)
            {
                await _context.Database.ExecuteSqlAsync($"UPDATE tb_Pessoa set ind_Ativo = 0 WHERE id_Departamento = {id_DepartamentoAtual}");
            }
            else
            {
                await _context.Database.ExecuteSqlAsync($"UPDATE tb_Pessoa set id_Departamento = {id_DepartamentoNovo} WHERE id_Departamento = {id_DepartamentoAtual}");
            }
        }
        public async override Task<long> CountAsync()
        {
            return await _context.Funcionarios.CountAsync();
        }

        /// <summary>
        /// id_TipoFacial 2 selects the Hikvision mapping and any other value selects Dahua. The
        /// payload is serialized and then deserialized into the matching import model. Nothing here
        /// calls SaveChangesAsync: the people, cards and card associations stay pending until the
        /// caller saves.
        /// </summary>
        public async Task ImportarPessoasFacialAsync(object json, int id_Categoria, int? id_Empresa, int? id_Departamento, List<int> id_Acessos, List<int> id_Area, bool atribuirCartao, int? id_TipoCartao, int id_TipoFacial, CancellationToken cancellationToken)
        {
            var pessoas = id_TipoFacial == 2 ? PessoasHikvisionToPessoaTconnect(JsonConvert.DeserializeObject<ImportarPessoasHikvision>(JsonConvert.SerializeObject(json)), id_Categoria, id_Empresa, id_Departamento, id_Acessos, id_Area) : PessoasDahuaToPessoaTconnect(JsonConvert.DeserializeObject<ImportarPessoasDahua>(JsonConvert.SerializeObject(json)), id_Categoria, id_Empresa, id_Departamento, id_Acessos, id_Area);
            await _context.Pessoas.AddRangeAsync(pessoas, cancellationToken);

            if (atribuirCartao)
            {
                var cartoesDisponiveis = await _context.Cartoes.Where(c => c.id_TipoCartao == id_TipoCartao && c.PIN == null).CountAsync(cancellationToken);
                var cartoesCriar = new List<Cartao>();
                // Creates only the shortfall. With 5 people and 3 free cards, 2 new cards are
                // made.
                if(cartoesDisponiveis < pessoas.Count){
                    cartoesCriar = await CriarCartoesImportacaoAsync(cartoesDisponiveis, pessoas.Count, (int)id_TipoCartao);
                }
                // Free cards are taken first and the new ones are appended after them, so with 5
                // people the list has 3 existing cards and then 2 new ones. Index i of the list
                // pairs with index i of the people.
                var cartoes = cartoesDisponiveis > 0 ? (await _context.Cartoes.Where(c => c.id_TipoCartao == id_TipoCartao && c.PIN == null).Take(pessoas.Count).ToListAsync(cancellationToken)).Concat(cartoesCriar).ToList() : cartoesCriar;
                
                for (int i = 0; i < pessoas.Count; i++)
                {
                    // Associar runs on both tracked free cards and not-yet-added new ones. The new
                    // cards are added to the context right after.
                    cartoes[i].Associar(pessoas[i].PIN);
                }
                if (cartoesCriar.Count > 0){
                    await _context.Cartoes.AddRangeAsync(cartoesCriar);
                }

            }
        }

        /// <summary>
        /// Joins users to photos on UserID. This is an inner join: a user without a photo is
        /// dropped, and a user with two photos yields two people. Category 2 builds Visitante
        /// objects, other categories build Funcionario objects with company and department. Every
        /// person gets the same loaded accesses and areas and one photo at sequence 0.
        /// </summary>
        private List<Pessoa> PessoasDahuaToPessoaTconnect(ImportarPessoasDahua json, int id_Categoria, int? id_Empresa, int? id_Departamento, List<int> id_Acessos, List<int> id_Area)
        {
            var acessos = _context.Acessos.Where(a =>  id_Acessos.Contains(a.id_Acesso)).ToList();
            var areas = _context.Areas.Where(a => id_Area.Contains(a.id_Area)).ToList();
            if (id_Categoria == 2) {
                // PhotoData is Base64. Invalid Base64 makes Convert.FromBase64String throw
                // FormatException and stops the whole import.
                return json.users.Info.Join(json.fotos, u => u.UserID, f => f.UserID, (u, f) => Visitante.Create(u.UserID, id_Categoria, 1, u.UserName, null, 1, null, null, null, null, 1, 1, new List<Foto>{
                    Foto.Create(u.UserID, Convert.FromBase64String(f.PhotoData), 0)
                }, null, null, acessos, areas)).Cast<Pessoa>().ToList();
            }
            return json.users.Info.Join(json.fotos, u => u.UserID, f => f.UserID, (u, f) => Funcionario.Create(u.UserID, id_Categoria, id_Empresa, id_Departamento, 1, u.UserName, null, 1, null, null, null, null, 1, 1, new List<Foto>{
                Foto.Create(u.UserID, Convert.FromBase64String(f.PhotoData), 0)
            }, null, null, acessos, areas)).Cast<Pessoa>().ToList();
        }

        /// <summary>
        /// Same mapping as the Dahua version, joining employeeNo to FPID and decoding modelData as
        /// the photo.
        /// </summary>
        private List<Pessoa> PessoasHikvisionToPessoaTconnect(ImportarPessoasHikvision json, int id_Categoria, int? id_Empresa, int? id_Departamento, List<int> id_Acessos, List<int> id_Area)
        {
            var acessos = _context.Acessos.Where(a =>  id_Acessos.Contains(a.id_Acesso)).ToList();
            var areas = _context.Areas.Where(a => id_Area.Contains(a.id_Area)).ToList();
            if (id_Categoria == 2) {
                return json.users.Join(json.fotos, u => u.employeeNo, f => f.FPID, (u, f) => Visitante.Create(u.employeeNo, id_Categoria, 1, u.name, null, 1, null, null, null, null, 1, 1, new List<Foto>{
                    Foto.Create(u.employeeNo, Convert.FromBase64String(f.modelData), 0)
                }, null,null, acessos, areas)).Cast<Pessoa>().ToList();
            }
            return json.users.Join(json.fotos, u => u.employeeNo, f => f.FPID, (u, f) => Funcionario.Create(u.employeeNo, id_Categoria, id_Empresa, id_Departamento, 1, u.name, null, 1, null, null, null, null, 1, 1, new List<Foto>{
                Foto.Create(u.employeeNo, Convert.FromBase64String(f.modelData), 0)
            }, null, null, acessos, areas)).Cast<Pessoa>().ToList();
        }

        private async Task<List<Cartao>> CriarCartoesImportacaoAsync(int cartoesDisponiveis, int totalPessoas, int id_TipoCartao)
        {
            var qtdCriar = totalPessoas - cartoesDisponiveis;

            // The next internal number comes from the highest stored dsc_Interno, or "0" when
            // there are no cards. For example, "0000000041" becomes "0000000042". MaxAsync
            // compares strings, and long.Parse throws if the maximum is not numeric.
            var dsc_Interno = (await _context.Cartoes.CountAsync() > 0 ? await _context.Cartoes.MaxAsync(c => c.dsc_Interno) : "0");
            dsc_Interno = (long.Parse(dsc_Interno) + 1).ToString().PadLeft(10, '0');

            var cartoesCriar = new List<Cartao>();
            // Card types 1, 2 and 3 pick the card class, and all three get the same fixed string
            // argument. Any other type leaves the list empty.
            switch (id_TipoCartao)
            {
                case 1:                    
                    cartoesCriar = CartaoPermanente.CreateRange(dsc_Interno, qtdCriar, "20371231").Cast<Cartao>().ToList();                     
                    break;
                case 2:                    
                    cartoesCriar = CartaoProvisorio.CreateRange(dsc_Interno, qtdCriar, "20371231").Cast<Cartao>().ToList();                        
                    break;
                case 3:
                    cartoesCriar = CartaoVisitante.CreateRange(dsc_Interno, qtdCriar, "20371231").Cast<Cartao>().ToList();                        
                    break;
            }
            return cartoesCriar;
        }

        private IQueryable<Pessoa> GetPessoasQuery(TipoFiltroEnum? tipoFiltro, string filtro)
        {
            var query = _context.Pessoas
            .Include(p => p.Cartoes)
            .Include(p => p.Fotos)
            .Include(p => p.Documentos)
            .Include(p => p.Acessos)            
            .Include(p => p.Areas)            
            .Include(p => p.Veiculos)
            .Include(p => p.CamposConfig);

            // A null filter type or a blank filter string returns the query with includes only.
            if (tipoFiltro == null || String.IsNullOrWhiteSpace(filtro)) {
                return query;
            }

            // Matching is case-insensitive because both sides are upper-cased, and it is a
            // substring match. An enum value without a case falls through to the unfiltered query.
            switch (tipoFiltro)
            {
                case TipoFiltroEnum.PIN:
                    return query.Where(p => p.PIN.ToUpper().Contains(filtro.ToUpper()));
                case TipoFiltroEnum.Nome:
                    return query.Where(p => p.dsc_Nome != null && p.dsc_Nome.ToUpper().Contains(filtro.ToUpper()));
                case TipoFiltroEnum.Documentos:
                    // A person matches when any one of their document numbers contains the text.
                    return query.Where(p => p.Documentos != null && p.Documentos.Where(d => d.dsc_NumDocumento != null && d.dsc_NumDocumento.ToUpper().Contains(filtro.ToUpper())).Any());
            }
            return query;
        }

        /// <summary>
        /// Counts people with a photo whose dsc_Sequencia equals sequencia, restricted to the
        /// category when one is given.
        /// </summary>
        private async Task<int> GetTotalFotosPorSequencia(short sequencia, int? categoria, CancellationToken cancellationToken)
        {
            return await _context.Pessoas.Where(p => p.Fotos != null && p.Fotos.Where(f => f.dsc_Sequencia == sequencia).Any() && (categoria != null ? p.id_Categoria == categoria : true)).Select(p => p.PIN).CountAsync(cancellationToken);
        }
    }
}
