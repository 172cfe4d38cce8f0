/*
 * Runs a query string either into a List<object> or as a DbConnection paired with its
 * DbDataReader, both handed to the caller.
 */
using System.Data.Common;

namespace PeldeTor.Domain.Interfaces.Services
{
    public interface IExeQueryService
    {
        Task<List<object>> ExeQuery(string query);

        Task<Tuple<DbConnection, DbDataReader>> GetConnectionAndReader(string query);
    }
}
