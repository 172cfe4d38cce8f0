/*
 * Operator repository that also sets, reads and logs out the current operator. It checks
 * permissions and counts online users.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IOperadoresRepository : IBaseRepository<Operador>
    {
        /// <summary>
        /// SetOperador takes a name and an id; GetOperadorID returns a nullable id.
        /// </summary>
        void SetOperador(string operador, int id);
        void LogOutOperador();
        string GetOperador();
        int? GetOperadorID();
        /// <summary>
        /// Four checks take a FuncoesEnum function and four take a category id, for include, alter,
        /// delete and read.
        /// </summary>
        Task<bool> VerificarPermissaoIncluirAsync(FuncoesEnum funcao);
        Task<bool> VerificarPermissaoAlterarAsync(FuncoesEnum funcao);
        Task<bool> VerificarPermissaoDeletarAsync(FuncoesEnum funcao);
        Task<bool> VerificarPermissaoLerAsync(FuncoesEnum funcao);
        Task<bool> ValidarNomeAsync(string nome, int? id_operador, CancellationToken cancellationToken);
        Task<bool> VerificarPermissaoIncluirCategoriaAsync(int categoria);
        Task<bool> VerificarPermissaoAlterarCategoriaAsync(int categoria);
        Task<bool> VerificarPermissaoDeletarCategoriaAsync(int categoria);
        Task<bool> VerificarPermissaoLerCategoriaAsync(int categoria);
        /// <summary>
        /// UsuariosOnlineCount is synchronous.
        /// </summary>
        int UsuariosOnlineCount();
    }
}
