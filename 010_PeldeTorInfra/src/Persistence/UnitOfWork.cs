/*
 * Commits tracked changes for the whole context, first stamping pending operation logs with the
 * current operator. SQLite saves are retried on lock errors, and other providers save inside a
 * transaction run by the provider's execution strategy. SaveChangesServidorAsync skips both the
 * stamping and the transaction.
 */
using Microsoft.EntityFrameworkCore;
using PeldeTor.Application;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Infra.Settings;

namespace PeldeTor.Infra.Persistence
{
    public class UnitOfWork : IUnitOfWork
    {
        private readonly IPeldeTorContext _context;
        private readonly IOperadoresRepository _operadoresRepository;
        private readonly ConnectionStrings _connectionStrings;

        public UnitOfWork(IPeldeTorContext context, IOperadoresRepository operadoresRepository, ConnectionStrings connectionStrings)
        {
            _context = context;
            _operadoresRepository = operadoresRepository;
            _connectionStrings = connectionStrings;
        }

        public bool IsSqlite()
        {
            return _connectionStrings.IsSqlite();
        }

        public async Task<int> SaveChangesAsync(CancellationToken cancellationToken)
        {
            // Must run before saving so that the operator ID is part of the inserted log rows.
            AddOperadorToLogsOperacao();

            // Tratamento específico para SQLite - retry em caso de database locked
            if (_connectionStrings.IsSqlite())
            {
                // Allows up to three attempts. A "database is locked" error after the first or
                // second attempt waits 100 and then 200 ms. The third failure, or any other error,
                // propagates, so a SQLite save never reaches the transaction path below.
                int retryCount = 0;
                while (retryCount < 3)
                {
                    try
                    {
                        return await _context.SaveChangesAsync(cancellationToken);
                    }
                    catch (DbUpdateException ex) when (ex.InnerException?.Message.Contains("database is locked") == true && retryCount < 2)
                    {
                        retryCount++;
                        await Task.Delay(TimeSpan.FromMilliseconds(100 * retryCount), cancellationToken);
                    }
                }
            }

            // Estratégia original para SQL Server com transações
            var strategy = _context.Database.CreateExecutionStrategy();
            int response = 0;

            // The transaction is opened inside the strategy's delegate, so a retry by the strategy
            // starts a fresh transaction; any failure rolls back and rethrows.
            await strategy.ExecuteAsync(async () =>
            {
                using var trasaction = _context.Database.BeginTransaction();
                try
                {
                    response = await _context.SaveChangesAsync(cancellationToken);
                    trasaction.Commit();
                }
                catch (Exception)
                {
                    trasaction.Rollback();
                    throw;
                }
            });

            return response;
        }
        public async Task<int> SaveChangesServidorAsync(CancellationToken cancellationToken)
        {
            return await _context.SaveChangesAsync(cancellationToken);
        }

        public int LogsToAdd()
        {
            var logs = _context.ChangeTracker.Entries<LogOperacao>();
            return logs.Count();
        }

        //Este metodo garante que os logs de operação sempre tenham o operador responsável pela alteração na tabela
        private void AddOperadorToLogsOperacao()
        {
            var logs = _context.ChangeTracker.Entries<LogOperacao>().ToList();
            if (logs.Count > 0)
            {
                // The operator is looked up once for all logs. Only logs whose operator is 0 are
                // stamped, and an ID that is already set is kept.
                int? id_operador = _operadoresRepository.GetOperadorID();
                foreach (var log in logs)
                {
                    if (log.Entity.id_Operador == 0)
                    {
                        log.Entity.SetOperadorID(id_operador!.Value);
                    }
                }
            }
        }
    }
}
