/*
 * Pessoa repository read by PIN: it returns a list of Visitante but a single Funcionario.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Models.Pessoas;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IFuncionariosRepository : IBaseRepository<Pessoa>
    {
        Task<List<Visitante>> GetVisitantesByPINAsync(string PIN, CancellationToken cancellationToken);
        Task<Funcionario> GetFuncionarioByPINAsync(string PIN, CancellationToken cancellationToken);
    }
}
