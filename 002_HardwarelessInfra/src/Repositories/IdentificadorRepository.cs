/*
 * Looks up and disables access-card records in one of two database schemas, chosen by the
 * configured ControlIdApi Sistema value: "TCONNECT" uses tb_Cartao and any other value uses
 * Identificadores. The constructor also works out whether the DbContext runs on SQLite, which
 * decides between "limit 1" and "top 1" syntax. The two lookups run raw ADO.NET commands on the
 * DbContext's own connection, opening it on entry and closing it in finally. DarBaixaAsync goes
 * through EF Core's SQL execution instead, and each method logs its input and result through the
 * file logger.
 */
using Hardwareless.Application.Interfaces;
using Hardwareless.Domain.Entities;
using Hardwareless.Domain.Interfaces;
using Hardwareless.Infra.Data;
using Hardwareless.Infra.Settings;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using SystemDbCommand = System.Data.Common.DbCommand;
using SystemDbDataReader = System.Data.Common.DbDataReader;

namespace Hardwareless.Infra.Repositories
{
    public class IdentificadorRepository : IIdentificadorRepository
    {
        private readonly ApplicationDbContext _context;
        private readonly IFileLoggerService _logger;
        /// <summary>
        /// Holds the configured schema selector; each query branches on an exact, case-sensitive
        /// comparison with "TCONNECT".
        /// </summary>
        private readonly string sistema;
        /// <summary>
        /// True when the EF provider name contains "Sqlite" in any case; otherwise SQL Server
        /// syntax is used.
        /// </summary>
        private readonly bool isSqlite;

        /// <summary>
        /// Requires a ControlIdApi section that binds to ControlIdApiSettings; if the section is
        /// absent, Get returns null and reading Sistema throws.
        /// </summary>
        public IdentificadorRepository(ApplicationDbContext context, IFileLoggerService logger, IConfiguration configuration)
        {
            _context = context;
            _logger = logger;
            sistema = configuration.GetSection("ControlIdApi").Get<ControlIdApiSettings>().Sistema;
            // For example, a provider named "Microsoft.EntityFrameworkCore.Sqlite" gives true, and
            // a null provider name falls back to false.
            isSqlite = _context.Database.ProviderName?.Contains("Sqlite", StringComparison.OrdinalIgnoreCase) ?? false;
        }

        public async Task<Identificador> GetByPINAsync(string pin)
        {
            // This is the DbContext's connection, not a new one, so it is opened here and closed
            // in finally rather than disposed.
            var connection = _context.Database.GetDbConnection();

            await _logger.LogAsync("CARTAO", $"Buscando cartão por PIN: {pin}");

            // Null is returned only on this path; every other path returns an Identificador
            // object.
            if (string.IsNullOrEmpty(connection.ConnectionString))
            {
                return null; // fallback se a connection string estiver ausente
            }

            // Starts as an empty Identificador, so a PIN with no match or a failed query returns
            // this default instead of null.
            var retorno = new Identificador();

            try
            {
                if (connection.State != System.Data.ConnectionState.Open)
                {
                    await connection.OpenAsync();
                }

                string sql = "";
                // The TCONNECT query reads id_Cartao into IdeNumInterno, the key that
                // GetByNumInternoAsync, DarBaixaAsync and the access log use too.
                if (sistema == "TCONNECT")
                {
                    // Both dialects cap the result at one row, SQLite with "limit" and SQL Server
                    // with "top".
                    sql = isSqlite
                        ? "select id_Cartao, id_TipoCartao, ind_Ativo, dt_Validade, PIN from tb_Cartao where PIN = @PIN limit 1;"
                        : "select top 1 id_Cartao, id_TipoCartao, ind_Ativo, dt_Validade, PIN from tb_Cartao where PIN = @PIN;";
                }
                else
                {
                    sql = isSqlite
                        ? "select ideNumInterno, ideCategoria, ideHabilitado, ideValidade, PIN from Identificadores where PIN = @PIN limit 1;"
                        : "select top 1 ideNumInterno, ideCategoria, ideHabilitado, ideValidade, PIN from Identificadores where PIN = @PIN;";
                }

                await using var command = connection.CreateCommand();
                command.CommandText = sql;

                // The PIN is bound as a parameter, not concatenated into the SQL text.
                AddParameter(command, "@PIN", pin);

                await using var reader = await command.ExecuteReaderAsync();
                // At most one row comes back because of the row cap, so the loop assigns retorno
                // once or leaves the default in place.
                while (await reader.ReadAsync())
                {
                    // In the TCONNECT branch Convert.ToString accepts a non-string key column; for
                    // example, an integer 1234 becomes "1234". Categoria and Habilitado in both
                    // branches go through Convert.ToByte, and NULL columns map to null or an empty
                    // string.
                    if (sistema == "TCONNECT")
                        retorno = new Identificador
                        {
                            IdeNumInterno = reader.IsDBNull(0) ? string.Empty : Convert.ToString(reader.GetValue(0))!,
                            IdeCategoria = reader.IsDBNull(1) ? null : Convert.ToByte(reader.GetValue(1)),
                            IdeHabilitado = reader.IsDBNull(2) ? null : Convert.ToByte(reader.GetValue(2)),
                            IdeValidade = reader.IsDBNull(3) ? string.Empty : reader.GetString(3),
                            PIN = reader.IsDBNull(4) ? string.Empty : reader.GetString(4),
                        };
                    else
                        retorno = new Identificador
                        {
                            IdeNumInterno = reader.IsDBNull(0) ? string.Empty : reader.GetString(0),
                            IdeCategoria = reader.IsDBNull(1) ? null : Convert.ToByte(reader.GetValue(1)),
                            IdeHabilitado = reader.IsDBNull(2) ? null : Convert.ToByte(reader.GetValue(2)),
                            IdeValidade = reader.IsDBNull(3) ? string.Empty : reader.GetString(3),
                            PIN = reader.IsDBNull(4) ? string.Empty : reader.GetString(4),
                        };
                }

                // Logs the key found, which is an empty string when nothing matched.
                await _logger.LogDebugAsync("CARTAO", "GetByPINAsync", (retorno?.IdeNumInterno.ToString() ?? "null"));
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the caller receives the empty default
                // rather than an error.
                await _logger.LogErroAsync("CARTAO", $"Erro ao buscar cartao.", ex);
            }
            finally
            {
                // Closes the shared context connection if it is open, so later EF operations on
                // the same context find it in a closed state.
                if (connection.State == System.Data.ConnectionState.Open)
                {
                    await connection.CloseAsync();
                }
            }

            return retorno;
        }

        /// <summary>
        /// Follows the same open, query, map and close sequence as GetByPINAsync, but filters on
        /// the internal card key.
        /// </summary>
        public async Task<Identificador> GetByNumInternoAsync(string numInterno)
        {
            var connection = _context.Database.GetDbConnection();

            await _logger.LogAsync("CARTAO", $"Buscando cartão por número interno: {numInterno}");

            if (string.IsNullOrEmpty(connection.ConnectionString))
            {
                return null; // fallback se a connection string estiver ausente
            }

            var retorno = new Identificador();

            try
            {
                if (connection.State != System.Data.ConnectionState.Open)
                {
                    await connection.OpenAsync();
                }

                string sql = "";
                if (sistema == "TCONNECT")
                {
                    sql = isSqlite
                        ? "select id_Cartao, id_TipoCartao, ind_Ativo, dt_Validade, PIN from tb_Cartao where id_Cartao = @NUMINTERNO limit 1;"
                        : "select top 1 id_Cartao, id_TipoCartao, ind_Ativo, dt_Validade, PIN from tb_Cartao where id_Cartao = @NUMINTERNO;";
                }
                else
                {
                    sql = isSqlite
                        ? "select ideNumInterno, ideCategoria, ideHabilitado, ideValidade, PIN from Identificadores where ideNumInterno = @NUMINTERNO limit 1;"
                        : "select top 1 ideNumInterno, ideCategoria, ideHabilitado, ideValidade, PIN from Identificadores where ideNumInterno = @NUMINTERNO;";
                }

                await using var command = connection.CreateCommand();
                command.CommandText = sql;

                // A null numInterno is bound as DBNull through AddParameter.
                AddParameter(command, "@NUMINTERNO", numInterno);

                await using var reader = await command.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    retorno = new Identificador
                    {
                        IdeNumInterno = reader.IsDBNull(0) ? string.Empty : reader.GetString(0),
                        IdeCategoria = reader.IsDBNull(1) ? null : Convert.ToByte(reader.GetValue(1)),
                        IdeHabilitado = reader.IsDBNull(2) ? null : Convert.ToByte(reader.GetValue(2)),
                        IdeValidade = reader.IsDBNull(3) ? string.Empty : reader.GetString(3),
                        PIN = reader.IsDBNull(4) ? string.Empty : reader.GetString(4),
                    };
                }

                await _logger.LogDebugAsync("CARTAO", "GetByNumInternoAsync", (retorno?.IdeNumInterno.ToString() ?? "null"));
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("CARTAO", $"Erro ao buscar cartao.", ex);
            }
            finally
            {
                if (connection.State == System.Data.ConnectionState.Open)
                {
                    await connection.CloseAsync();
                }
            }

            // The return value is the matched record, or an empty Identificador when no row
            // matched or the query threw.
            return retorno;
        }

        /// <summary>
        /// Disables a card by clearing its PIN, setting the enabled flag to 0 and writing a fixed
        /// validity value in the selected schema.
        /// </summary>
        public async Task<bool> DarBaixaAsync(string numInterno)
        {
            await _logger.LogAsync("CARTAO", $"Dando baixa no cartão: {numInterno}");

            try
            {
                int linhasAfetadas = 0;

                if (sistema == "TCONNECT")
                {
                    // ExecuteSqlInterpolatedAsync sends numInterno as a database parameter, and EF
                    // manages opening and closing the connection here.
                    linhasAfetadas = await _context.Database.ExecuteSqlInterpolatedAsync($@"UPDATE tb_Cartao SET ind_Ativo = 0, PIN = NULL, dt_Validade = '20501231' WHERE id_Cartao = {numInterno}");
                }
                else
                {
                    linhasAfetadas = await _context.Database.ExecuteSqlInterpolatedAsync($@"UPDATE Identificadores SET ideHabilitado = 0, PIN = NULL, ideValidade = '20501231' WHERE ideNumInterno = {numInterno}");
                }

                await _logger.LogDebugAsync("CARTAO", "DarBaixaAsync", $"Linhas afetadas: {linhasAfetadas}");

                // True when at least one row was updated; an unknown key updates 0 rows and gives
                // false.
                return linhasAfetadas > 0;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("CARTAO", $"Erro ao dar baixa no cartão - {numInterno}", ex);
                // Failures are logged and reported as false instead of being rethrown.
                return false;
            }
        }

        /// <summary>
        /// Converts a null value to DBNull.Value, because ADO.NET parameters need DBNull to send
        /// SQL NULL.
        /// </summary>
        private static void AddParameter(SystemDbCommand command, string name, object value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }
    }
}
