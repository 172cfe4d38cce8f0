/*
 * Reads an employee found by PIN, along with the visitors linked to that employee.
 * GetFuncionarioByPINAsync returns the employee or null, and GetVisitantesByPINAsync flattens the
 * same query into a list of visitors.
 */
using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Models.Pessoas;

namespace PeldeTor.Infra.Persistence.Repositories;

public class FuncionariosRepository : BaseRepository<Pessoa>, IFuncionariosRepository
{
    public FuncionariosRepository(IPeldeTorContext context) : base(context) { }

    public async Task<List<Visitante>> GetVisitantesByPINAsync(string PIN, CancellationToken cancellationToken)
    {
        var funcionario = await _context.Funcionarios
            .Include(v => v.Visitantes)
            .Where(v => v.PIN == PIN)
            .FirstOrDefaultAsync(cancellationToken);

        // A PIN that matches no one and a null Visitantes collection both yield a new empty list,
        // so this method never returns null.
        return funcionario != null && funcionario.Visitantes != null ? funcionario.Visitantes.ToList() : new List<Visitante>();
    }

    public async Task<Funcionario?> GetFuncionarioByPINAsync(string PIN, CancellationToken cancellationToken) =>
        await _context.Funcionarios
            .Include(v => v.Visitantes)
            .Where(v => v.PIN == PIN)
            .FirstOrDefaultAsync(cancellationToken);
}
