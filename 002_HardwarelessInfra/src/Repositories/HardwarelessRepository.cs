/*
 * Reads and writes Hardwareless equipment records through the EF Core context, logging most calls
 * to a file logger under the HARDWARE category and rethrowing any failure after logging it. The
 * LINQ methods use the tracked DbSet, so entities they return stay tracked until they are saved,
 * removed or detached with Detach. GetPorPinComAcessoAmbienteAsync instead runs raw SQL on the
 * context's own connection. It chooses one of two join paths by the configured system name and
 * strips a SQL Server-only statement when the provider is SQLite. The system name and the SQLite
 * flag are fixed at construction and shared by that query and NormalizeSql.
 */
using System.Data;
using System.Linq;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Hardwareless.Domain.Entities;
using Hardwareless.Infra.Data;
using Hardwareless.Domain.Interfaces;
using Microsoft.Extensions.Options;
using Hardwareless.Infra.Settings;
using Hardwareless.Application.Interfaces;

namespace Hardwareless.Infra.Repositories
{
    public class HardwarelessRepository : IHardwarelessRepository
    {
        private readonly ApplicationDbContext _context;
        private readonly IFileLoggerService _logger;
        /// <summary>
        /// System name that selects the SQL in GetPorPinComAcessoAmbienteAsync; only the exact,
        /// case-sensitive value TCONNECT picks the area-based query, and any other value picks the
        /// group-based one.
        /// </summary>
        private readonly string sistema;
        /// <summary>
        /// True when the EF provider name contains Sqlite in any case; only NormalizeSql reads it.
        /// </summary>
        private readonly bool isSqlite;

        public HardwarelessRepository(ApplicationDbContext context, IFileLoggerService logger, IOptions<ControlIdApiSettings> settings)
        {
            _context = context;
            _logger = logger;
            // A missing Sistema setting falls back to TCONNECT, so an unconfigured install uses
            // the tb_Pessoa / tb_AreaPessoa query.
            sistema = settings.Value.Sistema ?? "TCONNECT";
            // ProviderName can be null, in which case the database is treated as non-SQLite and
            // SET NOCOUNT ON stays in the SQL.
            isSqlite = _context.Database.ProviderName?.Contains("Sqlite", StringComparison.OrdinalIgnoreCase) ?? false;
        }

        public async Task<List<Domain.Entities.Hardwareless>> GetAllAsync()
        {
            try
            {
                // Loads every row ordered by Descricao; the entities are tracked, so updating a
                // different instance with one of these Ids makes EF throw unless the tracked one
                // is detached first.
                var retorno = await _context.Hardwareless.OrderBy(e => e.Descricao).ToListAsync();
                await _logger.LogAsync("HARDWARE", $"Obtendo todos os Hardwareless", null);
                // The debug line lists only the Ids, e.g. [3, 7, 12], not other columns such as
                // Usuario or Senha.
                await _logger.LogDebugAsync("HARDWARE", "GetAllAsync", "[" + string.Join(", ", retorno.Select(r => r.Id)) + "]");
                return retorno;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("HARDWARE", $"Erro em GetAllAsync", ex);
                throw;
            }
        }

        public async Task<List<Domain.Entities.Hardwareless>> GetAllHabilitadosAsync()
        {
            try
            {
                // Habilitado is filtered in the database, so disabled rows are never loaded;
                // ordering matches GetAllAsync.
                var retorno = await _context.Hardwareless.Where(e => e.Habilitado).OrderBy(e => e.Descricao).ToListAsync();
                await _logger.LogAsync("HARDWARE", $"Obtendo todos os Hardwareless habilitados", null);
                await _logger.LogDebugAsync("HARDWARE", "GetAllHabilitadosAsync", "[" + string.Join(", ", retorno.Select(i => i.Id)) + "]");
                return retorno;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("HARDWARE", $"Erro em GetAllHabilitadosAsync", ex);
                throw;
            }
        }

        public async Task<Domain.Entities.Hardwareless?> GetByIdAsync(int id)
        {
            try
            {
                // Returns null when no row has this Id; the debug log then shows " - " in place of
                // an Id.
                var retorno = await _context.Hardwareless.FirstOrDefaultAsync(e => e.Id == id);
                await _logger.LogAsync("HARDWARE", $"Obtendo Hardwareless por Id: {id}");
                await _logger.LogDebugAsync("HARDWARE", "GetByIdAsync", retorno?.Id.ToString() ?? " - ");
                return retorno;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("HARDWARE", $"Erro em GetByIdAsync (Id: {id})", ex);
                throw;
            }
        }

        public async Task<Domain.Entities.Hardwareless?> GetByIpAsync(string ip)
        {
            try
            {
                // Compares Ip exactly as stored; with no ordering applied, if several rows share
                // an IP, whichever the database returns first is used.
                var retorno = await _context.Hardwareless.FirstOrDefaultAsync(e => e.Ip == ip);
                await _logger.LogAsync("HARDWARE", $"Obtendo Hardwareless por IP: {ip}");
                await _logger.LogDebugAsync("HARDWARE", "GetByIpAsync", retorno?.Id.ToString() ?? " - ");
                return retorno;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("HARDWARE", $"Erro em GetByIpAsync (IP: {ip})", ex);
                throw;
            }
        }

        public async Task<Domain.Entities.Hardwareless> AddAsync(Domain.Entities.Hardwareless equipamento)
        {
            try
            {
                await _context.Hardwareless.AddAsync(equipamento);
                // The row is only inserted by SaveChangesAsync, and the log lines come after it so
                // the logged Id is the one the row was saved with.
                await _context.SaveChangesAsync();
                await _logger.LogAsync("HARDWARE", $"Adicionando Hardwareless: {equipamento.Descricao}");
                await _logger.LogDebugAsync("HARDWARE", "AddAsync", equipamento.Id.ToString() ?? " - ");
                return equipamento;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("HARDWARE", $"Erro em AddAsync: {equipamento.Descricao}", ex);
                throw;
            }
        }

        public async Task<Domain.Entities.Hardwareless> UpdateAsync(Domain.Entities.Hardwareless equipamento)
        {
            try
            {
                // Update marks every property as modified, so all columns are written, not just
                // changed ones; if the context already tracks another instance with this Id,
                // Update throws, and detaching the tracked one avoids that.
                _context.Hardwareless.Update(equipamento);
                await _context.SaveChangesAsync();
                await _logger.LogAsync("HARDWARE", $"Atualizando Hardwareless: {equipamento.Descricao}");
                await _logger.LogDebugAsync("HARDWARE", "UpdateAsync", equipamento.Id.ToString() ?? " - ");
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("HARDWARE", $"Erro ao atualizar Hardwareless: {equipamento.Descricao}", ex);
                throw;
            }
            // Returns the same instance that was passed in, after it has been saved.
            return equipamento;
        }


        public async Task<bool> DeleteAsync(int id)
        {
            // Loading through GetByIdAsync leaves the entity tracked so Remove can delete it; that
            // call writes its own log lines and rethrows its own errors outside this try.
            var equipamento = await GetByIdAsync(id);
            if (equipamento is null)
            {
                await _logger.LogAsync("HARDWARE", $"Tentativa de deletar Hardwareless inexistente: Id {id}");
                // A missing Id is not an error: it is logged and reported as false, whereas a
                // failing save is rethrown.
                return false;
            }

            try
            {
                _context.Hardwareless.Remove(equipamento);
                await _context.SaveChangesAsync();
                await _logger.LogAsync("HARDWARE", $"Deletando Hardwareless: {equipamento.Descricao}");
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("HARDWARE", $"Erro ao deletar Hardwareless: {equipamento.Descricao}", ex);
                throw;
            }
            return true;
        }

        public async Task<bool> ExistsAsync(int id)
        {
            try
            {
                // AnyAsync checks existence without loading or tracking the entity, and nothing is
                // logged on success.
                return await _context.Hardwareless.AnyAsync(e => e.Id == id);
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("HARDWARE", $"Erro em ExistsAsync (Id: {id})", ex);
                throw;
            }
        }

        public async Task Detach(Domain.Entities.Hardwareless equipamento)
        {
            try
            {
                // Detached stops the context tracking this instance, so its pending changes are
                // not saved and another instance with the same Id can be attached later. The
                // method is async only so the catch can await the logger.
                _context.Entry(equipamento).State = EntityState.Detached;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("HARDWARE", $"Erro em Detach: {equipamento.Descricao}", ex);
                throw;
            }
        }

        public async Task<List<Domain.Entities.Hardwareless>> GetPorPinComAcessoAmbienteAsync(string? pin)
        {
            // Uses the context's own DbConnection rather than a new one, so the query goes to the
            // same database and provider EF is configured with.
            var connection = _context.Database.GetDbConnection();
            // With no connection string the method returns an empty list without querying or
            // throwing, so callers see the same result as for a PIN with no access, and only the
            // log tells the cases apart.
            if (string.IsNullOrEmpty(connection.ConnectionString))
            {
                await _logger.LogAsync("HARDWARE", $"ConnectionString não encontrada para buscar equipamentos do pin {pin}");
                return new List<Domain.Entities.Hardwareless>();
            }

            await _logger.LogAsync("HARDWARE", $"Buscando equipamentos de acesso para o pin {pin}");

            var equipamentosDict = new Dictionary<int, Domain.Entities.Hardwareless>();

            try
            {
                // The connection is opened only when not already open, but the finally block below
                // closes it whenever it is open.
                if (connection.State != ConnectionState.Open)
                {
                    await connection.OpenAsync();
                }

                // In the TCONNECT schema a person reaches a device through tb_AreaPessoa areas
                // linked to ambients; only enabled devices join, and GROUP BY collapses duplicates
                // to one row per device and ambient. The other query collects device Ids reached
                // through the person's group in PESSOAS and through extra groups in
                // LinkGruposPessoas; UNION merges both lists without duplicates, and the outer
                // joins return one row per device and each ambient it is linked to.
                var sql = sistema == "TCONNECT"
                    ? @"SET NOCOUNT ON;
                            SELECT
                                H.Id,
                                H.Descricao,
                                H.Habilitado,
                                H.Ip,
                                H.Usuario,
                                H.Senha,
                                H.Face,
                                H.Proximidade,
                                H.QrCode,
                                H.Template,
                                H.IdModelo,
                                H.SecBox,
                                H.TempoRele,
                                H.IpServer,
                                H.PortaServer,
                                LPA.AmbNumero
                            FROM tb_Pessoa AS P
                            INNER JOIN tb_AreaPessoa AS AP
                                ON AP.PIN = P.PIN
                            INNER JOIN HardwarelessLinkPortalAmbiente AS LPA
                                ON LPA.AmbNumero = AP.id_Area
                            INNER JOIN Hardwareless AS H
                                ON H.Id = LPA.IdHardwareless
                               AND H.Habilitado = 1
                            WHERE P.PIN = @PIN
                            GROUP BY
                                H.Id,
                                H.Descricao,
                                H.Ip,
                                H.Usuario,
                                H.Senha,
                                H.Habilitado,
                                H.Face,
                                H.Proximidade,
                                H.QrCode,
                                H.Template,
                                H.IdModelo,
                                H.SecBox,
                                H.TempoRele,
                                H.IpServer,
                                H.PortaServer,
                                LPA.AmbNumero
                            ORDER BY H.Descricao;"
                    : @"SET NOCOUNT ON;
                            SELECT
                                H.Id,
                                H.Descricao,
                                H.Habilitado,
                                H.Ip,
                                H.Usuario,
                                H.Senha,
                                H.Face,
                                H.Proximidade,
                                H.QrCode,
                                H.Template,
                                H.IdModelo,
                                H.SecBox,
                                H.TempoRele,
                                H.IpServer,
                                H.PortaServer,
                                LPA.AmbNumero
                            FROM (
                                SELECT H.Id
                                FROM PESSOAS AS P
                                INNER JOIN Grupos AS G
                                    ON G.grpNumero = P.grpNumero
                                INNER JOIN LinkAmbientesFxhGrupos AS LAG
                                    ON LAG.grpNumero = G.grpNumero
                                INNER JOIN HardwarelessLinkPortalAmbiente AS LPA
                                    ON LPA.AmbNumero = LAG.ambNumero
                                INNER JOIN Hardwareless AS H
                                    ON H.Id = LPA.IdHardwareless
                                   AND H.Habilitado = 1
                                WHERE P.PIN = @PIN
                                UNION
                                SELECT H.Id
                                FROM LinkGruposPessoas AS LGP
                                INNER JOIN LinkAmbientesFxhGrupos AS LAG
                                    ON LAG.grpNumero = LGP.grpNumero
                                INNER JOIN HardwarelessLinkPortalAmbiente AS LPA
                                    ON LPA.AmbNumero = LAG.ambNumero
                                INNER JOIN Hardwareless AS H
                                    ON H.Id = LPA.IdHardwareless
                                   AND H.Habilitado = 1
                                WHERE LGP.PIN = @PIN
                            ) AS Ids
                            INNER JOIN Hardwareless AS H
                                ON H.Id = Ids.Id
                            INNER JOIN HardwarelessLinkPortalAmbiente AS LPA
                                ON H.Id = LPA.IdHardwareless
                            ORDER BY H.Descricao;";

                await using var command = connection.CreateCommand();
                // NormalizeSql lets the same text run on SQLite, and the PIN is sent as a
                // parameter rather than concatenated into the query.
                command.CommandText = NormalizeSql(sql);
                // A null pin becomes DBNull, so P.PIN = @PIN compares with NULL, matches no row
                // and the method returns an empty list.
                AddParameter(command, "@PIN", pin);

                await using var reader = await command.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    // Column 0 is H.Id in both queries; it is read first to skip rows for devices
                    // already built, since a device linked to ambients 2 and 5 arrives in two
                    // rows.
                    var id = Convert.ToInt32(reader.GetValue(0));
                    if (!equipamentosDict.ContainsKey(id))
                    {
                        // Ordinals are looked up by column name, so the mapping below does not
                        // depend on the column order in either query.
                        var Id = reader.GetOrdinal("Id");
                        var Descricao = reader.GetOrdinal("Descricao");
                        var Habilitado = reader.GetOrdinal("Habilitado");
                        var Ip = reader.GetOrdinal("Ip");
                        var Usuario = reader.GetOrdinal("Usuario");
                        var Senha = reader.GetOrdinal("Senha");
                        var Face = reader.GetOrdinal("Face");
                        var Proximidade = reader.GetOrdinal("Proximidade");
                        var QrCode = reader.GetOrdinal("QrCode");
                        var Template = reader.GetOrdinal("Template");
                        var IdModelo = reader.GetOrdinal("IdModelo");
                        var SecBox = reader.GetOrdinal("SecBox");
                        var TempoRele = reader.GetOrdinal("TempoRele");
                        var IpServer = reader.GetOrdinal("IpServer");
                        var PortaServer = reader.GetOrdinal("PortaServer");
                        var AmbNumero = reader.GetOrdinal("AmbNumero");

                        // Only the first row seen for a device is kept, and later rows for the
                        // same Id are ignored. Convert.ToBoolean accepts both SQL Server bit
                        // values and SQLite integers; Convert.ToByte throws OverflowException for
                        // an IdModelo above 255, and a DBNull in a converted column throws
                        // InvalidCastException, which ends the read and goes to the catch.
                        equipamentosDict[id] = new Domain.Entities.Hardwareless
                        {
                            Id = Convert.ToInt32(reader.GetValue(Id)),
                            Descricao = reader.GetString(Descricao),
                            Habilitado = Convert.ToBoolean(reader.GetValue(Habilitado)),
                            Ip = reader.GetString(Ip),
                            Usuario = reader.GetString(Usuario),
                            Senha = reader.GetString(Senha),
                            Face = Convert.ToBoolean(reader.GetValue(Face)),
                            Proximidade = Convert.ToBoolean(reader.GetValue(Proximidade)),
                            QrCode = Convert.ToBoolean(reader.GetValue(QrCode)),
                            Template = Convert.ToBoolean(reader.GetValue(Template)),
                            IdModelo = Convert.ToByte(reader.GetValue(IdModelo)),
                            SecBox = Convert.ToBoolean(reader.GetValue(SecBox)),
                            TempoRele = Convert.ToInt32(reader.GetValue(TempoRele)),
                            IpServer = reader.GetString(IpServer),
                            PortaServer = Convert.ToInt32(reader.GetValue(PortaServer))
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown here, like the other methods, so a failed query
                // is not mistaken for a person with no access.
                await _logger.LogErroAsync("HARDWARE", $"Erro ao buscar equipamentos de acesso ao pin {pin}", ex);
                throw;
            }
            finally
            {
                // Closing in finally releases the connection both after a full read and when the
                // catch rethrows.
                if (connection.State == ConnectionState.Open)
                {
                    await connection.CloseAsync();
                }
            }

            // Logs only the device Ids, after the connection has been closed.
            await _logger.LogDebugAsync("HARDWARE", "GetPorPinComAcessoAmbienteAsync", "Ids: [" + string.Join(", ", equipamentosDict.Values.Select(i => i.Id)) + "]");
            // Rows arrive ordered by Descricao, and each device is added once, on its first row.
            return equipamentosDict.Values.ToList();
        }

        /// <summary>
        /// Any non-SQLite provider gets the SQL back unchanged.
        /// </summary>
        private string NormalizeSql(string sql)
        {
            if (!isSqlite)
            {
                return sql;
            }

            // SqlClient uses this batch option, but SQLite does not understand it.
            return sql.Replace("SET NOCOUNT ON;", string.Empty, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// ADO.NET needs DBNull.Value rather than null to send a SQL NULL, so null is converted
        /// here; the parameter's database type is left for the provider to infer from the value.
        /// </summary>
        private static void AddParameter(System.Data.Common.DbCommand command, string name, object? value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }
    }
}
