/*
 * Generic Entity Framework Core data access for any BaseEntity type, over one context given at
 * construction. Reads (GetAllAsync, QueryAsync, AnyAsync, CountAsync, GetByIdAsync) query the
 * context's set. Insert, update, delete and log calls only record changes in the context's change
 * tracker, so nothing is written until that context saves. DisposeAsync disposes the shared
 * context, so the repository cannot be used afterwards.
 */
using Microsoft.EntityFrameworkCore;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using System.Linq.Expressions;

namespace PeldeTor.Infra.Persistence.Repositories;

public abstract class BaseRepository<TDomain> : IBaseRepository<TDomain> where TDomain : BaseEntity
{
    protected readonly IPeldeTorContext _context;

    public BaseRepository(IPeldeTorContext context)
    {
        // Fails at construction instead of on the first query when no context is supplied.
        _context = context ?? throw new ArgumentNullException(nameof(context), "DBContext não pôde ser resolvido");
    }

    public virtual async Task<List<TDomain>> GetAllAsync(CancellationToken cancellationToken)
    {
        return await _context.Set<TDomain>().ToListAsync(cancellationToken);
    }

    public virtual async Task<List<TDomain>> QueryAsync(Expression<Func<TDomain, bool>> where, CancellationToken cancellationToken)
    {
        return await _context.Set<TDomain>().Where(where).ToListAsync(cancellationToken);
    }

    public async Task InsertAsync(List<TDomain> entities, CancellationToken cancellationToken)
    {
        await _context.Set<TDomain>().AddRangeAsync(entities, cancellationToken);
    }

    public async Task<TDomain> InsertAsync(TDomain entity, CancellationToken cancellationToken)
    {
        return (await _context.Set<TDomain>().AddAsync(entity, cancellationToken)).Entity;
    }

    public async Task<bool> AnyAsync(Expression<Func<TDomain, bool>> where, CancellationToken cancellationToken)
    {
        return await _context.Set<TDomain>().AnyAsync(where, cancellationToken);
    }

    public virtual async Task<TDomain> GetByIdAsync(object id, CancellationToken cancellationToken)
    {
        // FindAsync returns an entity already tracked by the context without a query, otherwise
        // looks it up by primary key; it yields null when no row matches.
        var entidade = await _context.Set<TDomain>().FindAsync((dynamic)id, cancellationToken);

        return entidade;
    }

    public virtual async Task<TDomain> GetByIdSemFotoAsync(object id, CancellationToken cancellationToken)
    {
        // In this base class the lookup matches GetByIdAsync; derived repositories can override
        // it.
        var entidade = await _context.Set<TDomain>().FindAsync((dynamic)id, cancellationToken);

        return entidade;
    }

    public virtual async Task<TDomain> GetPessoaModeloAsync(CancellationToken cancellationToken)
    {
        var entidade = await _context.Set<TDomain>().FindAsync(cancellationToken);

        return entidade;
    }

    public virtual void Delete(List<TDomain> entities)
    {
        _context.Set<TDomain>().RemoveRange(entities);
    }

    public void Delete(TDomain entity)
    {
        _context.Set<TDomain>().Remove(entity);
    }

    public void Update(List<TDomain> entities)
    {
        _context.Set<TDomain>().UpdateRange(entities);
    }

    public void Update(TDomain entity)
    {
        // Update marks the entity as modified, so on save all of its columns are written, not just
        // the changed ones.
        _context.Set<TDomain>().Update(entity);
    }

    public void AddLogsOperacao(List<string> logs, FuncoesEnum funcao, int? idOperador)
    {
        // Each string becomes one log row, with operator 0 when none is given and the local clock
        // as "yyyyMMdd" date and "HHmm" time (2:05 PM gives "1405").
        var logsModel = logs.Select(l => LogOperacao.Create(idOperador ?? 0, (int)funcao, DateTime.Now.ToString("yyyyMMdd"), DateTime.Now.ToString("HHmm"), l));
        _context.LogsOperacao.AttachRange(logsModel);
    }

    public virtual async Task<long> CountAsync()
    {
        // Counts every row of the set and takes no cancellation token.
        return await _context.Set<TDomain>().CountAsync();
    }

    public async Task DisposeAsync()
    {
        await _context.DisposeAsync();
    }
}
