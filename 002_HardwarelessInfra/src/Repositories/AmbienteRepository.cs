/*
 * Looks up environment records (number, description, enabled flag and anti-double-entry flag) with
 * raw ADO.NET commands run over the Entity Framework context's connection. The configured system
 * name, read once at construction, picks between two table layouts: TB_AREA when it equals
 * TCONNECT, AMBIENTES otherwise. Each public method opens the shared connection if needed, builds
 * the query, binds values through AddParameter, reads rows into an Ambiente and closes the
 * connection in its finally block. Failures are logged and turned into a null result, the same
 * value returned when no row matches or the connection string is empty.
 */
using Hardwareless.Application.Interfaces;
using Hardwareless.Domain.Entities;
using Hardwareless.Domain.Interfaces;
using Hardwareless.Infra.Data;
using Hardwareless.Infra.Settings;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System;
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;

namespace Hardwareless.Infra.Repositories
{
    // repositorio para ambiente
    public class AmbienteRepository : IAmbienteRepository
    {
        // contexto da aplica??o
        private readonly ApplicationDbContext _context;
        private readonly IFileLoggerService _logger;
        /// <summary>
        /// System name from ControlIdApiSettings, compared on each query against the exact,
        /// case-sensitive string TCONNECT, so any other value, including null, selects the
        /// AMBIENTES layout.
        /// </summary>
        private readonly string sistema;

        // construtor do repositorio
        public AmbienteRepository(ApplicationDbContext context, IOptions<ControlIdApiSettings> settings, IFileLoggerService logger)
        {
            _context = context;
            _logger = logger;
            sistema = settings.Value.Sistema;
        }

        /// <summary>
        /// Returns the environment whose number equals ambNumero, or null when none matches, the
        /// connection string is empty, or any step throws.
        /// </summary>
        public async Task<Ambiente> GetByAmbNumeroAsync(int ambNumero)
        {
            await _logger.LogAsync("AMBIENTE", $"Buscando ambiente por n?mero: {ambNumero}");

            // The connection belongs to the EF context and is not disposed here; the method only
            // opens and closes it.
            DbConnection connection = _context.Database.GetDbConnection();

            try
            {
                // An empty connection string short-circuits to null without touching the database
                // or logging a result.
                if (!string.IsNullOrEmpty(connection.ConnectionString))
                {
                    Ambiente ambiente = null;

                    if (connection.State != ConnectionState.Open)
                        await connection.OpenAsync();

                    string query = "";

                    if (sistema == "TCONNECT")
                        query = "SELECT ID_AREA, DSC_AREA, IND_ATIVO, IND_ANTIDUPLAENTRADA FROM TB_AREA WHERE ID_AREA = @AMBNUMERO;";
                    else
                        query = "SELECT AMBNUMERO, AMBDESCRICAO, AMBHABILITADO, AMBANTIDUPLAENTRADA FROM AMBIENTES WHERE AMBNUMERO = @AMBNUMERO;";

                    // Command and reader are disposed in nested finally blocks, reader first,
                    // before the outer finally closes the connection.
                    DbCommand cmd = connection.CreateCommand();
                    try
                    {
                        cmd.CommandText = query;

                        AddParameter(cmd, "@AMBNUMERO", ambNumero);

                        DbDataReader reader = await cmd.ExecuteReaderAsync();

                        try
                        {
                            // Each row overwrites ambiente, so if several rows match, the last one
                            // read is returned; with no rows it stays null.
                            while (await reader.ReadAsync())
                            {
                                // Both layouts return their columns in the same order (number,
                                // description, enabled, anti-double-entry), so the two mappings
                                // read the same ordinals.
                                if (sistema == "TCONNECT")
                                {
                                    // Convert.ToInt16 throws outside short range: an area number
                                    // of 40000, for example, raises OverflowException, which the
                                    // catch below turns into a logged null. A DBNull number
                                    // becomes 0, and DBNull flags stay null.
                                    ambiente = new Ambiente
                                    {
                                        AmbNumero = !reader.IsDBNull(0) ? Convert.ToInt16(reader.GetValue(0)) : (short)0,
                                        AmbDescricao = !reader.IsDBNull(1) ? reader.GetString(1) : null,
                                        AmbHabilitado = reader.IsDBNull(2) ? null : Convert.ToByte(reader.GetValue(2)),
                                        AmbAntiDuplaEntrada = reader.IsDBNull(3) ? null : Convert.ToByte(reader.GetValue(3))
                                    };
                                }
                                else
                                {
                                    ambiente = new Ambiente
                                    {
                                        AmbNumero = !reader.IsDBNull(0) ? Convert.ToInt16(reader.GetValue(0)) : (short)0,
                                        AmbDescricao = !reader.IsDBNull(1) ? reader.GetString(1) : null,
                                        AmbHabilitado = reader.IsDBNull(2) ? null : Convert.ToByte(reader.GetValue(2)),
                                        AmbAntiDuplaEntrada = reader.IsDBNull(3) ? null : Convert.ToByte(reader.GetValue(3))
                                    };
                                }
                            }
                        }
                        finally
                        {
                            await reader.DisposeAsync();
                        }
                    }
                    finally
                    {
                        await cmd.DisposeAsync();
                    }
                    // Logs the number found, or the text null when nothing matched.
                    await _logger.LogDebugAsync("AMBIENTE", nameof(GetByAmbNumeroAsync), ambiente?.AmbNumero.ToString() ?? "null");

                    return ambiente;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Any exception, whether from connecting, running the SQL or converting values, is
                // logged with the requested number and reported as null, so callers cannot tell a
                // failure from a missing row.
                await _logger.LogErroAsync("AMBIENTE", $"Erro ao buscar ambiente - {ambNumero}", ex);
                return null;
            }
            finally
            {
                // Runs on every exit path, so the shared connection is left closed after the call
                // even when reading or mapping failed.
                if (connection.State == ConnectionState.Open)
                    await connection.CloseAsync();
            }
        }

        /// <summary>
        /// Finds the environment linked to a portal and a device IP through
        /// HARDWARELESSLINKPORTALAMBIENTE and HARDWARELESS, returning only its number and
        /// description; null on no match, an empty connection string or an error.
        /// </summary>
        public async Task<Ambiente> GetAmbienteAsync(string portalId, string ipEquipamento)
        {
            DbConnection connection = _context.Database.GetDbConnection();

            try
            {
                if (!string.IsNullOrEmpty(connection.ConnectionString))
                {
                    Ambiente ambiente = null;

                    if (connection.State != ConnectionState.Open)
                        await connection.OpenAsync();

                    string query = "";

                    if (sistema == "TCONNECT")
                    {
                        // The TCONNECT branch joins on A.ID_AREA, the key of TB_AREA, matching it
                        // to the area number held in the link table.
                        query = @"SELECT 
                            A.ID_AREA, 
                            A.DSC_AREA, IND_ATIVO, IND_ANTIDUPLAENTRADA 
                            FROM 
                            TB_AREA AS A
                            INNER JOIN HARDWARELESSLINKPORTALAMBIENTE AS LPA ON A.ID_AREA = LPA.AMBNUMERO
                            INNER JOIN HARDWARELESS AS H ON LPA.IDHARDWARELESS = H.ID
                            WHERE LPA.PORTALID = @PORTALID
                            AND H.IP = @IPEQUIPAMENTO;";
                    }
                    else
                    {
                        // This layout selects only number and description, the two ordinals the
                        // mapping below reads.
                        query = @"SELECT 
                            A.AMBNUMERO,
                            A.AMBDESCRICAO
                            FROM AMBIENTES AS A
                            INNER JOIN HARDWARELESSLINKPORTALAMBIENTE AS LPA ON A.AMBNUMERO = LPA.AMBNUMERO
                            INNER JOIN HARDWARELESS AS H ON LPA.IDHARDWARELESS = H.ID
                            WHERE LPA.PORTALID = @PORTALID
                            AND H.IP = @IPEQUIPAMENTO;";
                    }

                    DbCommand cmd = connection.CreateCommand();
                    cmd.CommandText = query;

                    // Values are bound as named parameters, so the portal and IP text is never
                    // spliced into the SQL string.
                    AddParameter(cmd, "@PORTALID", portalId);
                    AddParameter(cmd, "@IPEQUIPAMENTO", ipEquipamento);

                    try
                    {
                        DbDataReader reader = await cmd.ExecuteReaderAsync();

                        try
                        {
                            while (await reader.ReadAsync())
                            {
                                if (sistema == "TCONNECT")
                                {
                                    // Only ordinals 0 and 1 are read, so AmbHabilitado and
                                    // AmbAntiDuplaEntrada are not set here even though the
                                    // TCONNECT query returns those columns.
                                    ambiente = new Ambiente
                                    {
                                        AmbNumero = !reader.IsDBNull(0) ? Convert.ToInt16(reader.GetValue(0)) : (short)0,
                                        AmbDescricao = !reader.IsDBNull(1) ? reader.GetString(1) : null
                                    };
                                }
                                else
                                {
                                    ambiente = new Ambiente
                                    {
                                        AmbNumero = !reader.IsDBNull(0) ? Convert.ToInt16(reader.GetValue(0)) : (short)0,
                                        AmbDescricao = !reader.IsDBNull(1) ? reader.GetString(1) : null
                                    };
                                }
                            }
                        }
                        finally
                        {
                            await reader.DisposeAsync();
                        }
                    }
                    finally
                    {
                        await cmd.DisposeAsync();
                    }

                    await _logger.LogDebugAsync("AMBIENTE", nameof(GetByAmbNumeroAsync), ambiente?.AmbNumero.ToString() ?? "null");

                    return ambiente;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // The error entry records both lookup keys so the failed portal and IP pairing can
                // be identified.
                await _logger.LogErroAsync("AMBIENTE", $"Erro ao buscar ambiente - {portalId}, {ipEquipamento}", ex);
                return null;
            }
            finally
            {
                if (connection.State == ConnectionState.Open)
                    await connection.CloseAsync();
            }
        }

        /// <summary>
        /// Creates the parameter through the command, so its type matches whichever ADO.NET
        /// provider backs the context's connection.
        /// </summary>
        private static void AddParameter(DbCommand command, string name, object value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            // ADO.NET represents SQL NULL as DBNull.Value rather than null; under standard SQL
            // comparison a NULL key then makes the equality filter match no rows.
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }
    }
}
