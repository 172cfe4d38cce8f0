using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Infra.Persistence.Repositories
{
    /// <summary>
    /// Repositório para gerenciamento de operadores do sistema.
    /// Implementa operações de CRUD e controle de sessão de usuários.
    /// </summary>
    public class OperadoresRepository : BaseRepository<Operador>, IOperadoresRepository
    {
        /// <summary>
        /// Serviço responsável por gerenciar sessões de usuários logados.
        /// </summary>
        private readonly ISessionService _sessionService;

        /// <summary>
        /// Construtor principal que recebe o contexto do banco e serviço de sessão.
        /// </summary>
        /// <param name="context">Contexto do Entity Framework</param>
        /// <param name="sessionService">Serviço de sessão do usuário</param>
        public OperadoresRepository(
            IPeldeTorContext context, ISessionService sessionService) : base(context)
        {
            _sessionService = sessionService; 
        }

        /// <summary>
        /// Registra um operador na sessão atual.
        /// </summary>
        /// <param name="operador">Nome do operador</param>
        /// <param name="id">ID do operador</param>
        public void SetOperador(string operador, int id) { 
            // The third argument is always false when logging in through this repository.
            _sessionService.SetOperador(operador, id, false);
        }

        /// <summary>
        /// Remove o operador da sessão (logout).
        /// </summary>
        public void LogOutOperador()
        {
            _sessionService.LogOutOperador();
        }

        /// <summary>
        /// Obtém o nome do operador atual da sessão.
        /// </summary>
        /// <returns>Nome do operador ou null se não logado</returns>
        public string GetOperador()
        {
            // The session service is the source of truth for the current operator; these
            // permission checks all read the id from it at call time.
            return _sessionService.GetOperador();
        }

        /// <summary>
        /// Obtém o ID do operador atual da sessão.
        /// </summary>
        /// <returns>ID do operador ou null se não logado</returns>
        public int? GetOperadorID()
        {
            return _sessionService.GetOperadorID();
        }

        /// <summary>
        /// Busca um operador por ID com suas funções e categorias relacionadas.
        /// </summary>
        /// <param name="id">ID do operador</param>
        /// <param name="cancellationToken">Token de cancelamento</param>
        /// <returns>Operador encontrado ou null</returns>
        public override async Task<Operador?> GetByIdAsync(object id, CancellationToken cancellationToken)
        {
            // The dynamic cast converts whatever boxed value the base signature passes into int at
            // run time; a non-integer key throws here instead of reaching the query.
            int idOperador = (dynamic)id;

            // Both rights collections are loaded eagerly so callers can inspect function and
            // category permissions without a second round trip. The cancellation token is not
            // forwarded to the query.
            return await _context.Operadores
                .Include(o => o.CategoriasOperador)
                .Include(o => o.FuncoesOperador)
                .Where(o => o.id_Operador == idOperador)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Busca todos os operadores exceto o tConnect, com funções e categorias relacionadas.
        /// </summary>
        /// <param name="cancellationToken">Token de cancelamento</param>
        /// <returns>Lista de operadores</returns>
        public override async Task<List<Operador>> GetAllAsync(CancellationToken cancellationToken)
        {
            // The operator named "tConnect" is filtered out of every listing, so it never appears
            // in lists built from this method; the comparison is an exact string match.
            return await _context.Operadores
                .Include(o => o.CategoriasOperador)
                .Include(o => o.FuncoesOperador)
                .Where(o => o.dsc_Nome != "tConnect") // Ignora usuário de sistema
                .ToListAsync();
        }

        /// <summary>
        /// Verifica se o operador logado possui permissão para incluir em uma função específica. 
        /// </summary>
        /// <param name="funcao">Função a ser verificada</param>
        /// <returns>True se tem permissão, false caso contrário</returns>
        public Task<bool> VerificarPermissaoIncluirAsync(FuncoesEnum funcao) {

            // If no operator is logged in, id is null and the comparison against id_Operador
            // matches no row, so the check returns false rather than throwing.
            var id = GetOperadorID();
     
            // True only when a FuncoesOperadores row links this operator to the requested function
            // with ind_Incluir equal to 1; any other flag value, or no row at all, denies. The
            // join with Funcoes also requires the function itself to exist.
            return _context.Funcoes
                .Join(
                    _context.FuncoesOperadores,
                    f => f.id_Funcao,
                    fo => fo.id_Funcao,
                    (f, fo) => new { f, fo }
                )
                .Where(h => h.f.id_Funcao == (int)funcao 
                           && h.fo.ind_Incluir == 1 
                           && h.fo.id_Operador == id)
                .Select(h => h.fo)
                .AnyAsync();

 
        }

        /// <summary>
        /// Verifica se o operador logado possui permissão para alterar em uma função específica.
        /// </summary>
        /// <param name="funcao">Função a ser verificada</param>
        /// <returns>True se tem permissão, false caso contrário</returns>
        public Task<bool> VerificarPermissaoAlterarAsync(FuncoesEnum funcao)
        {

            // A null id (no session) makes every row fail the operator test, so alteration is
            // denied.
            var id = GetOperadorID();

            // Same shape as the include check, but the grant comes from ind_Alterar equal to 1.
            return _context.Funcoes
                .Join(
                    _context.FuncoesOperadores,
                    f => f.id_Funcao,
                    fo => fo.id_Funcao,
                    (f, fo) => new { f, fo }
                )
                .Where(h => h.f.id_Funcao == (int)funcao
                           && h.fo.ind_Alterar == 1
                           && h.fo.id_Operador == id)
                .Select(h => h.fo)
                .AnyAsync();


        }
        /// <summary>
        /// Verifica se o operador logado possui permissão para deletar em uma função específica.
        /// </summary>
        /// <param name="funcao"> Função a ser verificada</param>
        /// <returns>True se tem permissão, false caso contrário</returns>
        public Task<bool> VerificarPermissaoDeletarAsync(FuncoesEnum funcao)
        {

            var id = GetOperadorID();

            // Delete rights depend only on ind_Deletar equal to 1 for this operator and function.
            return _context.Funcoes
                .Join(
                    _context.FuncoesOperadores,
                    f => f.id_Funcao,
                    fo => fo.id_Funcao,
                    (f, fo) => new { f, fo }
                )
                .Where(h => h.f.id_Funcao == (int)funcao
                           && h.fo.ind_Deletar == 1
                           && h.fo.id_Operador == id)
                .Select(h => h.fo)
                .AnyAsync();


        }
        /// <summary>
        /// Verifica se o operador logado possui permissão para ler uma função específica.
        /// </summary>
        /// <param name="funcao"> Função a ser verificada</param>
        /// <returns>True se tem permissão, false caso contrário</returns>
        public Task<bool> VerificarPermissaoLerAsync(FuncoesEnum funcao)
        {

            var id = GetOperadorID();

            // Read rights depend only on ind_Ler equal to 1 for this operator and function.
            return _context.Funcoes
                .Join(
                    _context.FuncoesOperadores,
                    f => f.id_Funcao,
                    fo => fo.id_Funcao,
                    (f, fo) => new { f, fo }
                )
                .Where(h => h.f.id_Funcao == (int)funcao
                           && h.fo.ind_Ler == 1
                           && h.fo.id_Operador == id)
                .Select(h => h.fo)
                .AnyAsync();


        }

        /// <summary>
        /// Verifica se o operador logado possui permissão para incluir em uma categoria específica. 
        /// </summary>
        /// <param name="categoria">Categoria a ser verificada</param>
        /// <returns>True se tem permissão, false caso contrário</returns>
        public Task<bool> VerificarPermissaoIncluirCategoriaAsync(int categoria)
        {

            var id = GetOperadorID();

            // Category checks mirror the function checks, joining Categorias with
            // CategoriaOperador; the category is a plain int, so an id with no Categorias row
            // yields false.
            return _context.Categorias
                .Join(
                    _context.CategoriaOperador,
                    c => c.id_Categoria,
                    co => co.id_Categoria,
                    (c, co) => new { c, co }
                )
                .Where(h => h.c.id_Categoria == categoria
                           && h.co.ind_Incluir == 1
                           && h.co.id_Operador == id)
                .Select(h => h.co)
                .AnyAsync();


        }
        /// <summary>
        /// Verifica se o operador logado possui permissão para alterar em uma categoria específica.
        /// </summary>
        /// <param name="categoria">Categoria a ser verificada</param>
        /// <returns>True se tem permissão, false caso contrário</returns>
        public Task<bool> VerificarPermissaoAlterarCategoriaAsync(int categoria)
        {

            var id = GetOperadorID();

            // Alteration on a category is granted only by ind_Alterar equal to 1 on the operator's
            // CategoriaOperador row.
            return _context.Categorias
                .Join(
                    _context.CategoriaOperador,
                    c => c.id_Categoria,
                    co => co.id_Categoria,
                    (c, co) => new { c, co }
                )
                .Where(h => h.c.id_Categoria == categoria
                           && h.co.ind_Alterar == 1
                           && h.co.id_Operador == id)
                .Select(h => h.co)
                .AnyAsync();


        }
        /// <summary>
        /// Verifica se o operador logado possui permissão para deletar em uma categoria específica.
        /// </summary>
        /// <param name="categoria"> Categoria a ser verificada</param>
        /// <returns>True se tem permissão, false caso contrário</returns>
        public Task<bool> VerificarPermissaoDeletarCategoriaAsync(int categoria)
        {

            var id = GetOperadorID();

            // Deletion on a category is granted only by ind_Deletar equal to 1 on the operator's
            // CategoriaOperador row.
            return _context.Categorias
                .Join(
                    _context.CategoriaOperador,
                    c => c.id_Categoria,
                    co => co.id_Categoria,
                    (c, co) => new { c, co }
                )
                .Where(h => h.c.id_Categoria == categoria
                           && h.co.ind_Deletar == 1
                           && h.co.id_Operador == id)
                .Select(h => h.co)
                .AnyAsync();


        }
        /// <summary>
        /// Verifica se o operador logado possui permissão para ler uma categoria específica.
        /// </summary>
        /// <param name="categoria"> Categoria a ser verificada</param>
        /// <returns>True se tem permissão, false caso contrário</returns>
        public Task<bool> VerificarPermissaoLerCategoriaAsync(int categoria)
        {

            var id = GetOperadorID();

            // Reading a category is granted only by ind_Ler equal to 1 on the operator's
            // CategoriaOperador row.
            return _context.Categorias
                .Join(
                    _context.CategoriaOperador,
                    c => c.id_Categoria,
                    co => co.id_Categoria,
                    (c, co) => new { c, co }
                )
                .Where(h => h.c.id_Categoria == categoria
                           && h.co.ind_Ler == 1
                           && h.co.id_Operador == id)
                .Select(h => h.co)
                .AnyAsync();


        }
        /// <summary>
        /// Obtém a quantidade de usuários atualmente online.
        /// </summary>
        /// <returns>Número de usuários online</returns>
        public int UsuariosOnlineCount()
        {

            // The count comes from the session service, not from the Operadores table.
            return _sessionService.UsuariosOnline();


        }

        /// <summary>
        /// Valida se um nome de operador está disponível (não duplicado).
        /// </summary>
        /// <param name="nome">Nome a ser validado</param>
        /// <param name="id_operador">ID do operador atual (para atualização)</param>
        /// <param name="cancellationToken">Token de cancelamento</param>
        /// <returns>True se o nome está disponível</returns>
        public async Task<bool> ValidarNomeAsync(
            string nome, int? id_operador, CancellationToken cancellationToken)
        {
            // Name match is case-insensitive: both sides are upper-cased, so "Ana" and "ANA" count
            // as duplicates. When id_operador is given, that operator's own row is excluded, so
            // saving an operator under its unchanged name stays valid; without it (a new operator)
            // any existing match makes the name unavailable.
            return id_operador.HasValue
                ? !await AnyAsync(
                    o =>
                        o.id_Operador != id_operador && 
                        o.dsc_Nome.ToUpper() == nome.ToUpper(),
                    cancellationToken
                )
                : !await AnyAsync(
                    o => o.dsc_Nome.ToUpper() == nome.ToUpper(),
                    cancellationToken
                );
        }
    }
}
