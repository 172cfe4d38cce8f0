/*
 * Reads, through a raw ADO.NET command on the EF Core context's connection, the rows that a person
 * PIN has for an area number, and maps each row to a FaixaHoraria object. The settings value
 * Sistema picks between two schemas. "TCONNECT" queries the tb_ tables and keeps one row, while
 * any other value queries the PESSOAS/FAIXAHORARIA tables and can return several. For TCONNECT,
 * the provider name further picks LIMIT 1 (SQLite) or TOP 1. The method opens the connection
 * itself if needed and closes it in finally, so callers need not manage it.
 */
using Hardwareless.Application.Interfaces;
using Hardwareless.Domain.Entities;
using Hardwareless.Domain.Interfaces;
using Hardwareless.Infra.Data;
using Hardwareless.Infra.Settings;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Data;
using System.Data.Common;
using System.Text.Json;

namespace Hardwareless.Infra.Repositories
{
    public class FaixaHorariaRepository : IFaixaHorariaRepository
    {
        private readonly ApplicationDbContext _context;
        private readonly IFileLoggerService _logger;
        /// <summary>
        /// Read once at construction and compared with "TCONNECT" twice, once to pick the SQL and
        /// once to pick how each row is mapped, so both choices always come from the same value.
        /// </summary>
        private readonly string sistema;
        /// <summary>
        /// True when the provider name contains "Sqlite" in any case; a null provider name gives
        /// false, which selects the TOP 1 form of the TCONNECT query.
        /// </summary>
        private readonly bool isSqlite;
        public FaixaHorariaRepository(
                                        ApplicationDbContext context,
                                        IFileLoggerService logger,
                                        IOptions<ControlIdApiSettings> settings
                                        )
        {
            _context = context;
            _logger = logger;
            sistema = settings.Value.Sistema;
            isSqlite = _context.Database.ProviderName?.Contains("Sqlite", StringComparison.OrdinalIgnoreCase) ?? false;
        }
        public async Task<List<FaixaHoraria>> GetByPinAndAmbNumeroAsync(string pin, int ambNumero)
        {
            // This is the context's own connection, not a new one, which is why its state is
            // checked before opening and after use.
            var db = _context.Database
                .GetDbConnection();

            await _logger.LogAsync("FAIXA HORARIA", $"Buscando faixa hor?ria para PIN: {pin}, Ambiente: {ambNumero}");

            // With an empty connection string the method stops before logging any result, opening
            // or querying.
            if (string.IsNullOrEmpty(db.ConnectionString))
            {
                return null!;
            }

            List<FaixaHoraria> faixasHorarias = new List<FaixaHoraria>();

            try
            {
                // Opened only if not already open; the finally block closes it whenever it is open
                // at the end, including a connection that was already open on entry.
                if (db.State != ConnectionState.Open)
                    await db.OpenAsync();

                string sql = "";

                if (sistema == "TCONNECT")
                {
                    // Orders by earliest start and, for equal starts, latest end, then keeps only
                    // the first row; e.g. rows 08:00-12:00 and 08:00-18:00 yield 08:00-18:00.
                    sql = isSqlite ? @"SELECT
                                AC.hr_HoraInicial,
                                AC.hr_HoraFinal,
                                AC.ind_Domingo,
                                AC.ind_Segunda,
                                AC.ind_Terca,
                                AC.ind_Quarta,
                                AC.ind_Quinta,
                                AC.ind_Sexta,
                                AC.ind_Sabado
                            FROM tb_Pessoa P
                            INNER JOIN tb_PessoaAcesso PA
                                ON PA.PIN = P.PIN
    						INNER JOIN tb_Acesso AC
    							ON AC.id_Acesso = PA.id_Acesso
                            INNER JOIN tb_AreaPessoa A 
                                ON A.PIN = P.PIN AND A.id_Area = @AMBNUMERO
                            WHERE P.PIN = @PIN
                            ORDER BY 
                                AC.hr_HoraInicial ASC,
                                AC.hr_HoraFinal DESC
                            LIMIT 1;" : @"SELECT TOP 1
                                AC.hr_HoraInicial,
                                AC.hr_HoraFinal,
                                AC.ind_Domingo,
                                AC.ind_Segunda,
                                AC.ind_Terca,
                                AC.ind_Quarta,
                                AC.ind_Quinta,
                                AC.ind_Sexta,
                                AC.ind_Sabado
                            FROM tb_Pessoa P
                            INNER JOIN tb_PessoaAcesso PA
                                ON PA.PIN = P.PIN
    						INNER JOIN tb_Acesso AC
    							ON AC.id_Acesso = PA.id_Acesso
                            INNER JOIN tb_AreaPessoa A 
                                ON A.PIN = P.PIN AND A.id_Area = @AMBNUMERO
                            WHERE P.PIN = @PIN
                            ORDER BY 
                                AC.hr_HoraInicial ASC,
                                AC.hr_HoraFinal DESC;";
                }
                else
                {
                    // The LEFT JOIN keeps persons with no LINKGRUPOSPESSOAS row, and the IN then
                    // matches bands linked for @AMBNUMERO to the person's own group or to any
                    // linked group; DISTINCT drops identical rows when several paths reach the
                    // same band.
                    sql = @"SELECT DISTINCT
                                FH.FXHENTINICIAL,
                                FH.FXHENTFINAL,
                                FH.FXHDOM,
                                FH.FXHSEG,
                                FH.FXHTER,
                                FH.FXHQUA,
                                FH.FXHQUI,
                                FH.FXHSEX,
                                FH.FXHSAB
                            FROM PESSOAS P
                            LEFT JOIN LINKGRUPOSPESSOAS LGP 
                                ON LGP.PIN = P.PIN
                            INNER JOIN LINKAMBIENTESFXHGRUPOS LFA 
                                ON LFA.GRPNUMERO IN (P.GRPNUMERO, LGP.GRPNUMERO)
                               AND LFA.AMBNUMERO = @AMBNUMERO
                            INNER JOIN FAIXAHORARIA FH 
                                ON FH.FXHNUMERO = LFA.FXHNUMERO
                            WHERE P.PIN = @PIN;";
                }

                using var command = db.CreateCommand();
                command.CommandText = sql;

                // A null pin is sent as DBNull, so the PIN equality matches no row and the list
                // comes back empty.
                AddParameter(command, "@PIN", pin);
                AddParameter(command, "@AMBNUMERO", ambNumero);

                using var reader = await command.ExecuteReaderAsync();

                while (await reader.ReadAsync())
                {
                    FaixaHoraria faixaHoraria = new FaixaHoraria();
                    if (sistema == "TCONNECT")
                    {
                        // A flag becomes 1 only when its value converts to exactly 1; null, 0 or
                        // any other value such as 2 becomes 0. A null start or end becomes an
                        // empty string.
                        faixaHoraria = new FaixaHoraria
                        {
                            fxhEntInicial = !reader.IsDBNull(0) ? reader.GetString(0) : string.Empty,
                            fxhEntFinal = !reader.IsDBNull(1) ? reader.GetString(1) : string.Empty,
                            fxhDom = !reader.IsDBNull(2) && Convert.ToInt16(reader.GetValue(2)) == 1 ? (byte)1 : (byte)0,
                            fxhSeg = !reader.IsDBNull(3) && Convert.ToInt16(reader.GetValue(3)) == 1 ? (byte)1 : (byte)0,
                            fxhTer = !reader.IsDBNull(4) && Convert.ToInt16(reader.GetValue(4)) == 1 ? (byte)1 : (byte)0,
                            fxhQua = !reader.IsDBNull(5) && Convert.ToInt16(reader.GetValue(5)) == 1 ? (byte)1 : (byte)0,
                            fxhQui = !reader.IsDBNull(6) && Convert.ToInt16(reader.GetValue(6)) == 1 ? (byte)1 : (byte)0,
                            fxhSex = !reader.IsDBNull(7) && Convert.ToInt16(reader.GetValue(7)) == 1 ? (byte)1 : (byte)0,
                            fxhSab = !reader.IsDBNull(8) && Convert.ToInt16(reader.GetValue(8)) == 1 ? (byte)1 : (byte)0
                        };
                    }
                    else
                    {
                        // Here a null flag becomes 1, unlike the TCONNECT branch, and other values
                        // are converted as they are; a value outside 0-255 makes Convert.ToByte
                        // throw, and the catch below logs it.
                        faixaHoraria = new FaixaHoraria
                        {
                            fxhEntInicial = !reader.IsDBNull(0) ? reader.GetString(0) : string.Empty,
                            fxhEntFinal = !reader.IsDBNull(1) ? reader.GetString(1) : string.Empty,
                            fxhDom = reader.IsDBNull(2) ? (byte)1 : Convert.ToByte(reader.GetValue(2)),
                            fxhSeg = reader.IsDBNull(3) ? (byte)1 : Convert.ToByte(reader.GetValue(3)),
                            fxhTer = reader.IsDBNull(4) ? (byte)1 : Convert.ToByte(reader.GetValue(4)),
                            fxhQua = reader.IsDBNull(5) ? (byte)1 : Convert.ToByte(reader.GetValue(5)),
                            fxhQui = reader.IsDBNull(6) ? (byte)1 : Convert.ToByte(reader.GetValue(6)),
                            fxhSex = reader.IsDBNull(7) ? (byte)1 : Convert.ToByte(reader.GetValue(7)),
                            fxhSab = reader.IsDBNull(8) ? (byte)1 : Convert.ToByte(reader.GetValue(8)),
                        };
                    }
                    faixasHorarias.Add(faixaHoraria);
                }

                await _logger.LogDebugAsync("FAIXA HORARIA", "GetByPinAndAmbNumeroAsync", $"Total: {faixasHorarias.Count}");
            }
            catch (Exception err)
            {
                // The exception is logged and not rethrown, so the caller receives the rows read
                // before the failure, possibly none.
                await _logger.LogErroAsync("FAIXA HORARIA", "Erro ao buscar faixa horaria.", err);
            }
            finally
            {
                if (db.State == ConnectionState.Open)
                    await db.CloseAsync();
            }

            return faixasHorarias;
        }

        /// <summary>
        /// Creates the parameter through the command so it matches the connection's provider; a
        /// null value is stored as DBNull.Value.
        /// </summary>
        private static void AddParameter(DbCommand command, string name, object value)
        {
            var param = command.CreateParameter();
            param.ParameterName = name;
            param.Value = value ?? DBNull.Value;
            command.Parameters.Add(param);
        }
    }
}
