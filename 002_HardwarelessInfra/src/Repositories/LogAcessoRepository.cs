/*
 * Inserts one access-log row per call, into tb_LogAcesso when Sistema is "TCONNECT" and into
 * LogAcesso otherwise. The constructor reads the provider name and the matching connection string
 * once. AddAsync then opens a fresh provider-specific connection for each insert, binds the shared
 * parameters and the system-specific ones, and closes the connection in finally. Errors, an empty
 * connection string and zero affected rows are logged, and each produces an empty LogAcesso in
 * place of the input.
 */
using Microsoft.Data.SqlClient;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Hardwareless.Application.Interfaces;
using Hardwareless.Domain.Entities;
using Hardwareless.Domain.Interfaces;
using Hardwareless.Infra.Settings;
using SystemDbCommand = System.Data.Common.DbCommand;
using SystemDbDataReader = System.Data.Common.DbDataReader;

namespace Hardwareless.Infra.Repositories;

/// <summary>
/// Writes access events with its own connection rather than through the DbContext: a
/// SqliteConnection when ConnectionStrings:Provider is Sqlite, otherwise a SqlConnection.
/// </summary>
public class LogAcessoRepository : ILogAcessoRepository
{
    private readonly IFileLoggerService _logger;
    /// <summary>
    /// Comes from the bound ControlIdApiSettings options and selects the target table and parameter
    /// set.
    /// </summary>
    private readonly string sistema;
    /// <summary>
    /// Empty when no connection string exists under the provider's name, which makes AddAsync skip
    /// the insert.
    /// </summary>
    private readonly string _connectionString;
    private readonly bool isSqlite;

    public LogAcessoRepository(
        IFileLoggerService logger,
        IConfiguration configuration,
        IOptions<ControlIdApiSettings> settings
        )
    {
        _logger = logger;
        sistema = settings.Value.Sistema;

        // Without a configured Provider the value defaults to "SqlServer"; surrounding spaces are
        // trimmed.
        var provider = configuration.GetValue<string>("ConnectionStrings:Provider")?.Trim() ?? "SqlServer";
        // The provider name doubles as the connection-string key; for example, Provider "Sqlite"
        // reads ConnectionStrings:Sqlite.
        _connectionString = configuration.GetConnectionString(provider) ?? string.Empty;
        isSqlite = string.Equals(provider, "Sqlite", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Returns the same instance on success; on any failure it returns a new, empty LogAcesso
    /// rather than null.
    /// </summary>
    public async Task<LogAcesso?> AddAsync(LogAcesso logAcesso)
    {
        await _logger.LogAsync("LOG ACESSO", $"Inserindo log de acesso para PIN: {logAcesso.PIN}");

        if (string.IsNullOrEmpty(_connectionString))
        {
            await _logger.LogErroAsync("LOG ACESSO", $"Connection string vazia. Não foi possível inserir log para PIN {logAcesso.PIN}.");
            return new LogAcesso();
        }

        // Each call owns and disposes its own connection, so it does not share a DbContext
        // connection or its state.
        await using System.Data.Common.DbConnection connection = isSqlite ? new SqliteConnection(_connectionString) : new SqlConnection(_connectionString);
        try
        {
            await connection.OpenAsync();

            // The TCONNECT insert writes the literal '0' into id_Facial, and the other insert
            // writes the literal 1 into resTipo; neither value comes from the entity.
            var sql = sistema == "TCONNECT"
                ? @"INSERT INTO tb_LogAcesso (
                                        PIN, 
                                        id_Cartao, 
                                        dt_Acesso, 
                                        hr_Acesso, 
                                        id_Mensagem, 
                                        id_Area,
                        id_Facial
                                    )
                                    VALUES (
                                        @PIN, 
                                        @IDENUMINTERNO, 
                                        @LACDATA, 
                                        @LACHORA, 
                                        @RESNUMERO,
                                        @AMBNUMERO,
                                        '0');"
                : @"INSERT INTO LogAcesso (
                                        PIN, 
                                        ideNumInterno, 
                                        lacData, 
                                        lacHora, 
                                        resNumero, 
                                        resTipo, 
                                        ambNumero, 
                                        lacTimestamp, 
                                        PINApresentante, 
                                        lacObservacao
                                    )
                                    VALUES (
                                        @PIN,
                                        @IDENUMINTERNO, 
                                        @LACDATA, 
                                        @LACHORA, 
                                        @RESNUMERO, 
                                        1, 
                                        @AMBNUMERO, 
                                        @LACTIMESTAMP, 
                                        @PINAPRESENTANTE, 
                                        @LACOBSERVACAO);";

            await using var command = connection.CreateCommand();
            command.CommandText = sql;
            // These five parameters are bound for every system.
            AddParameter(command, "@PIN", logAcesso.PIN ?? (object)DBNull.Value);
            AddParameter(command, "@IDENUMINTERNO", (object)logAcesso.IdeNumInterno);
            AddParameter(command, "@LACDATA", logAcesso.LacData);
            AddParameter(command, "@RESNUMERO", logAcesso.ResNumero);
            AddParameter(command, "@AMBNUMERO", logAcesso.AmbNumero);

            // Only "SOLSAREN" binds the four extra parameters. Any other value besides TCONNECT still
            // gets the LogAcesso insert, which then fails for lack of @LACHORA and the other
            // parameters.
            if (sistema == "SOLSAREN")
            {
                AddParameter(command, "@LACHORA", logAcesso.LacHora);
                AddParameter(command, "@LACTIMESTAMP", logAcesso.LacTimestamp);
                AddParameter(command, "@PINAPRESENTANTE", logAcesso.PINApresentante);
                AddParameter(command, "@LACOBSERVACAO", logAcesso.LacObservacao);
            }
            else if (sistema == "TCONNECT")
            {
                // TCONNECT keeps only the first four characters; for example, "143025" is bound as
                // "1430". A null LacHora binds DBNull, and a value shorter than four characters
                // throws and is handled by the catch below.
                AddParameter(command, "@LACHORA", logAcesso.LacHora?.Substring(0, 4));
            }

            // Returns the number of rows inserted, normally 1.
            int linhasAfetadas = await command.ExecuteNonQueryAsync();

            await _logger.LogDebugAsync("LOG ACESSO", "AddAsync", $"Linhas afetadas: {linhasAfetadas}");

            if (linhasAfetadas > 0)
            {
                return logAcesso;
            }

            await _logger.LogErroAsync("LOG ACESSO", $"Nenhum registro inserido para o PIN {logAcesso.PIN}.");
            return new LogAcesso();

        }
        catch (Exception ex)
        {
            // The exception text is folded into the message, and the caller receives an empty
            // LogAcesso.
            await _logger.LogErroAsync("LOG ACESSO", $"Erro ao inserir log de acesso para o PIN {logAcesso.PIN}. {ex}");
            return new LogAcesso();
        }
        finally
        {
            // Closes the connection before the await using disposal runs.
            if (connection.State == System.Data.ConnectionState.Open)
            {
                await connection.CloseAsync();
            }
        }
    }

    /// <summary>
    /// Maps null to DBNull.Value so optional fields such as PINApresentante are stored as SQL NULL.
    /// </summary>
    private static void AddParameter(SystemDbCommand command, string name, object value)
    {
        var parameter = command.CreateParameter();
        parameter.ParameterName = name;
        parameter.Value = value ?? DBNull.Value;
        command.Parameters.Add(parameter);
    }
}
