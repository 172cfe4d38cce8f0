/*
 * Unit-of-work contract with two asynchronous saves returning int, LogsToAdd, and IsSqlite.
 */
namespace PeldeTor.Application
{
    public interface IUnitOfWork
    {
        Task<int> SaveChangesAsync(CancellationToken cancellationToken);
        Task<int> SaveChangesServidorAsync(CancellationToken cancellationToken);

        int LogsToAdd();

        bool IsSqlite();
    }
}
