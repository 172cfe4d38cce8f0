/*
 * Reads and updates person, card, photo, schedule and portal data for Hardwareless terminals with
 * hand-written SQL run through the Entity Framework context's database connection. Every query
 * comes in two table layouts, picked by the configured system name: exactly "TCONNECT" selects the
 * tb_* tables, and any other value selects the PESSOAS, IDENTIFICADORES and FaixaHoraria tables.
 * Each reader query passes through NormalizeSql, which strips SQL Server-only syntax when the
 * provider is SQLite, and every value is sent as a DbParameter built by AddParameter. Single-value
 * lookups borrow the context's shared connection, opening it when needed and closing it in
 * finally, while the multi-id lookups open a separate connection of the same type. Exceptions
 * inside the query blocks are logged and become null, an empty object, false or a list holding the
 * rows read so far.
 */
using Hardwareless.Application.Interfaces;
using Hardwareless.Domain.Entities;
using Hardwareless.Domain.Entities.Pessoa;
using Hardwareless.Domain.Interfaces;
using Hardwareless.Infra.Data;
using Hardwareless.Infra.Settings;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Hardwareless.Infra.Repositories
{
    /// <summary>
    /// Repository behind IPessoaRepository. It holds no per-call state, so the only state its
    /// methods share is the context's connection and the two flags fixed in the constructor.
    /// </summary>
    public class PessoaRepository : IPessoaRepository
    {
        /// <summary>
        /// Source of the shared DbConnection, the connection string and the provider name, and the
        /// executor for the interpolated UPDATE in AtualizarAmbientePessoaAsync.
        /// </summary>
        private readonly ApplicationDbContext _context;
        /// <summary>
        /// Each method writes a start line with LogAsync, a LogDebugAsync line on success and a
        /// LogErroAsync line when its try block throws.
        /// </summary>
        private readonly IFileLoggerService _logger;
        /// <summary>
        /// Compared by ordinal equality with "TCONNECT" in every method. A different spelling or
        /// case, or a null value, sends every query to the second table layout.
        /// </summary>
        private readonly string sistema;
        /// <summary>
        /// Fixed at construction. It controls only NormalizeSql and the APPLY rewrite in
        /// GetUsuariosComFotoECartaoParaAtualizarHardwarelessAsync, and it does not change which
        /// table layout is used.
        /// </summary>
        private readonly bool isSqlite;
        /// <summary>
        /// settings.Value is read once here, so a change to the Sistema option made later does not
        /// reach an existing instance.
        /// </summary>
        public PessoaRepository(ApplicationDbContext context, IFileLoggerService logger, IOptions<ControlIdApiSettings> settings)
        {
            _context = context;
            _logger = logger;
            sistema = settings.Value.Sistema;
            // Matches by substring and ignores case. For example, a provider name such as
            // "Microsoft.EntityFrameworkCore.Sqlite" gives true, and
            // "Microsoft.EntityFrameworkCore.SqlServer" gives false. A null provider name falls
            // through ?? to false.
            isSqlite = _context.Database.ProviderName?.Contains("Sqlite", StringComparison.OrdinalIgnoreCase) ?? false;
        }

        /// <summary>
        /// Looks up one person by PIN and returns only the three fields the reader maps: PIN,
        /// pesAntiDuplaEntrada and ambNumero. The result is null when there is no connection string
        /// or when the query throws, and it is an empty Pessoa when no row matches.
        /// </summary>
        public async Task<Pessoa?> GetByPinAsync(string pin)
        {
            // The context's own connection object, which other code using the same context also
            // sees. Its open state is changed here and reset in finally.
            DbConnection connection = _context.Database.GetDbConnection();
            await _logger.LogAsync("PESSOA", "Buscando pessoa por PIN: " + pin);
            // With no connection string the method returns before any SQL is built or run. The PIN
            // has already been written to the log.
            if (string.IsNullOrEmpty(connection.ConnectionString))
            {
                return null;
            }

            // Starts as an empty Pessoa rather than null, so a PIN with no matching row returns an
            // object with default fields, not null. Callers that test for null only detect the
            // error and no-connection cases.
            Pessoa? pessoa = new();
            try
            {
                // Opens only when needed, so an already-open connection is not opened a second
                // time, which would throw.
                if (connection.State != ConnectionState.Open)
                {
                    await connection.OpenAsync();
                }

                // Both layouts return three columns in the same order (PIN, anti-duplicate flag,
                // area or environment number), so one reader mapping below serves both.
                string sql = sistema == "TCONNECT" 
                    ? "select pin, ind_DuplaEntrada, id_AreaAtual from tb_Pessoa where pin = @PIN;" 
                    : "select pin, pesAntiDuplaEntrada, ambNumero from Pessoas where pin =  @PIN;";

                using DbCommand command = connection.CreateCommand();
                // Under SQLite this only matters if the text contains SET NOCOUNT ON or SELECT TOP
                // 1. Neither query here does, so the text is unchanged.
                command.CommandText = NormalizeSql(sql);
                AddParameter(command, "@PIN", pin);

                using DbDataReader reader = await command.ExecuteReaderAsync();
                // Each row replaces the previous object, so if the PIN matched several rows the
                // last one read is returned.
                while (await reader.ReadAsync())
                {
                    // Null columns become an empty string or 0. Convert.ToByte and Convert.ToInt16
                    // throw on values outside 0..255 or -32768..32767, which lands in the catch
                    // and makes the method return null.
                    pessoa = new Pessoa
                    {
                        PIN = !reader.IsDBNull(0) ? reader.GetString(0) : string.Empty,
                        pesAntiDuplaEntrada = reader.IsDBNull(1) ? (byte)0 : Convert.ToByte(reader.GetValue(1)),
                        ambNumero = reader.IsDBNull(2) ? (short)0 : Convert.ToInt16(reader.GetValue(2))
                    };
                }
                // Logs the PIN of the object being returned. For a PIN with no row this is the
                // empty object's PIN, and the null-conditional chain ends in "null" if that is
                // null.
                await _logger.LogDebugAsync("PESSOA", "GetByPinAsync", pessoa?.PIN?.ToString() ?? "null");
                return pessoa;
            }
            catch (Exception ex)
            {
                // The full exception text, stack included, is put in the message string. The
                // method then returns null.
                await _logger.LogErroAsync("PESSOA", $"Erro ao buscar pessoa para o PIN {pin}. {ex}");
                return null;
            }
            finally
            {
                // Closes whenever the connection is open at this point, including when it was
                // already open on entry, so the context's connection is always left closed.
                if (connection.State == ConnectionState.Open)
                {
                    await connection.CloseAsync();
                }
            }
        }

        /// <summary>
        /// Collects what is needed to create or update one person on a terminal: PIN, name, one
        /// card number, the card validity and one photo as Base64. The result is an empty
        /// CriarPessoaHardwareless when there is no connection string, when no row matches or when
        /// the query fails before the first row is mapped.
        /// </summary>
        public async Task<CriarPessoaHardwareless> GetPessoaParaCriarAtualizarAsync(string pin)
        {
            DbConnection connection = _context.Database.GetDbConnection();
            await _logger.LogAsync("PESSOA", "Buscando dados para criar/atualizar pessoa por PIN: " + pin);
            // Unlike GetByPinAsync, the no-connection case returns an empty object and not null,
            // matching the non-nullable return type.
            if (string.IsNullOrEmpty(connection.ConnectionString))
            {
                return new CriarPessoaHardwareless();
            }

            // The default result. It is replaced only by a fully built object inside the read
            // loop, so a failure partway through a row leaves the previous value in place.
            CriarPessoaHardwareless pessoa = new();
            try
            {
                if (connection.State != ConnectionState.Open)
                {
                    await connection.OpenAsync();
                }

                // The layout-specific text replaces this empty string. Both queries return five
                // columns in the order PIN, name, card number, validity, photo, which the reader
                // below relies on.
                string sql = "";
                if (sistema == "TCONNECT")
                {
                    // Picks one card per PIN. Enabled cards (ind_Ativo = 1) sort first, then
                    // the lowest id_cartao. The photo is the one with the lowest dsc_Sequencia.
                    // The WHERE drops the person unless they have a card or a photo, and with no
                    // row the caller gets an empty object.
                    sql = @"SET NOCOUNT ON;
                            SELECT
                                P.PIN,
                                P.dsc_Nome,
                                I.dsc_Interno,
                                I.dt_Validade,
                                F.dsc_HashFoto
                            FROM tb_Pessoa P

                            LEFT JOIN (
                                SELECT
                                    I.*,
                                    ROW_NUMBER() OVER (
                                        PARTITION BY I.PIN
                                        ORDER BY
                                            CASE
                                                WHEN I.ind_Ativo = 1 THEN 0
                                                ELSE 1
                                            END,
                                            I.id_cartao
                                    ) AS RN
                                FROM tb_Cartao I
                            ) I ON P.PIN = I.PIN
                               AND I.RN = 1

                            LEFT JOIN (
                                SELECT
                                    F.*,
                                    ROW_NUMBER() OVER (
                                        PARTITION BY F.PIN
                                        ORDER BY F.dsc_Sequencia
                                    ) AS RN
                                FROM tb_Foto F
                            ) F ON P.PIN = F.PIN
                               AND F.RN = 1

                            WHERE
                                (I.PIN IS NOT NULL
                                 OR F.PIN IS NOT NULL)
                                AND P.PIN = @PIN;";
                }
                else
                {
                    // Same shape as the TCONNECT query, with enabled identifiers (IDEHABILITADO =
                    // 1) ranked first. The photo join also requires FOTSEQUENCIA = 0 on the row
                    // ranked first, so a person whose photos have sequences 1 and 2 gets RN = 1 on
                    // sequence 1, fails that test and gets a NULL photo column. Only a photo at
                    // sequence 0 is ever returned.
                    sql = @"SET NOCOUNT ON;
                            SELECT
                                P.PIN,
                                P.PESNOME,
                                I.IDENUMINTERNO,
                                I.IDEVALIDADE,
                                F.FOTFOTO
                            FROM PESSOAS P

                            LEFT JOIN (
                                SELECT
                                    I.*,
                                    ROW_NUMBER() OVER (
                                        PARTITION BY I.PIN
                                        ORDER BY
                                            CASE
                                                WHEN I.IDEHABILITADO = 1 THEN 0
                                                ELSE 1
                                            END,
                                            I.IDENUMINTERNO
                                    ) AS RN
                                FROM IDENTIFICADORES I
                            ) I ON P.PIN = I.PIN
                               AND I.RN = 1

                            LEFT JOIN (
                                SELECT
                                    F.*,
                                    ROW_NUMBER() OVER (
                                        PARTITION BY F.PIN
                                        ORDER BY F.FOTSEQUENCIA
                                    ) AS RN
                                FROM FOTOS F
                            ) F ON P.PIN = F.PIN
                               AND F.RN = 1
                               AND F.FOTSEQUENCIA = 0

                            WHERE
                                (I.PIN IS NOT NULL
                                 OR F.PIN IS NOT NULL)
                                AND P.PIN = @PIN;";

                }
                using DbCommand command = connection.CreateCommand();
                // Under SQLite the leading SET NOCOUNT ON is removed. The ROW_NUMBER window
                // functions in both queries are kept unchanged.
                command.CommandText = NormalizeSql(sql);
                AddParameter(command, "@PIN", pin);

                using DbDataReader reader = await command.ExecuteReaderAsync();
                // The PIN filter together with RN = 1 on both joins leaves at most one row per
                // PIN, so this loop normally runs once or not at all.
                while (await reader.ReadAsync())
                {
                    // A null or unparseable validity leaves DateTime's default value
                    // (DateTime.MinValue) in CartaoValidade.
                    DateTime cartaoValidade = new DateTime();
                    // The validity column is read with GetString and must be exactly eight digits
                    // in yyyyMMdd order under the invariant culture. Any other text fails
                    // TryParseExact quietly and keeps the default. A column that is not a string
                    // makes GetString throw, which goes to the catch.
                    if (!reader.IsDBNull(3) && DateTime.TryParseExact(reader.GetString(3), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt))
                    {
                        // Moves the parsed midnight to the last second of the same day. For
                        // example, a value parsed as day D at 00:00:00 becomes D at 23:59:59, so
                        // the card stays valid through all of that day.
                        cartaoValidade = dt.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                    }

                    // Stays null when there is no photo column value, which is also the case when
                    // neither photo join matched.
                    string? fotoBase64 = null;
                    if (!reader.IsDBNull(4))
                    {
                        // The photo column is cast straight to byte[], so it must come back as
                        // binary. Another type throws InvalidCastException and ends the read in
                        // the catch.
                        fotoBase64 = Convert.ToBase64String((byte[])reader[4]);
                    }

                    // Null text columns become empty strings. The card number passes through
                    // Convert.ToString, so a numeric identifier column is turned into its digits.
                    pessoa = new CriarPessoaHardwareless
                    {
                        PIN = !reader.IsDBNull(0) ? reader.GetString(0) : string.Empty,
                        Nome = !reader.IsDBNull(1) ? reader.GetString(1) : string.Empty,
                        CartaoNumero = reader.IsDBNull(2) ? string.Empty : Convert.ToString(reader.GetValue(2)) ?? string.Empty,
                        CartaoValidade = cartaoValidade,
                        FotoBase64 = fotoBase64
                    };
                }

                // Logs the PIN that was asked for, whether or not a row was found.
                await _logger.LogDebugAsync("PESSOA", "GetPessoaParaCriarAtualizarAsync", pin);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed. Execution goes on to return whatever
                // pessoa holds, usually the empty default.
                await _logger.LogErroAsync("PESSOA", "Erro ao obter pessoa para criar/atualizar", ex);
            }
            finally
            {
                // Same rule as GetByPinAsync: the shared connection is closed whenever it is open
                // here.
                if (connection.State == ConnectionState.Open)
                {
                    await connection.CloseAsync();
                }
            }

            // Returned outside the try, so the success and failure paths share this single exit.
            return pessoa;
        }

        /// <summary>
        /// Returns the time ranges and weekday flags that let a PIN through the given terminals.
        /// There is one entry per schedule row, and only InicioIntervalo, FimIntervalo, DiasSemana
        /// and, in the non-TCONNECT layout, IdEquipamento are set.
        /// </summary>
        public async Task<List<CriarPessoaHardwareless>> GetHorariosUsuarioParaEnviarHardwarelessAsync(string pin, List<int> idEquipamento)
        {
            // Used only for its runtime type. The query below runs on a separate connection, so
            // the shared one is neither opened nor closed here.
            DbConnection sharedConnection = _context.Database.GetDbConnection();
            // The comma-joined ids go only into the log line. The SQL gets one parameter per id
            // further down.
            string ids = string.Join(",", idEquipamento);
            await _logger.LogAsync("PESSOA", $"Buscando horário do usuário para criar/atualizar hardwareless. PIN: {pin}, EquipamentoId: {ids}");
            // Read from the context rather than from sharedConnection, and checked before a new
            // connection is built from it.
            string? connectionString = _context.Database.GetConnectionString();
            if (string.IsNullOrEmpty(connectionString))
            {
                return new List<CriarPessoaHardwareless>();
            }

            List<CriarPessoaHardwareless> horarios = new();
            // Builds a connection of the same provider class through its constructor that takes a
            // connection string. This runs before the try, so if that class has no such
            // constructor the exception reaches the caller unlogged. The await using disposes the
            // connection on every exit, which is why this method has no finally.
            await using DbConnection connection = (DbConnection)Activator.CreateInstance(sharedConnection.GetType(), connectionString)!;

            try
            {

                // The new connection always starts closed, so it is opened without checking its
                // state.
                await connection.OpenAsync();

                string sql = "";
                if (sistema == "TCONNECT")
                {
                    // DISTINCT collapses schedule rows repeated by the several joins, so each
                    // distinct combination of hours and day flags appears once. The result has
                    // nine columns: start, end and seven day flags.
                    sql = @"SET NOCOUNT ON;
                            SELECT DISTINCT
                                AC.hr_HoraInicial,
                                AC.hr_HoraFinal,
                                AC.ind_Domingo,
                                AC.ind_Segunda,
                                AC.ind_Terca,
                                AC.ind_Quarta,
                                AC.ind_Quinta,
                                AC.ind_Sexta,
                                AC.ind_Sabado
                            FROM 
                                tb_AreaPessoa AS P
                            INNER JOIN 
                                tb_AreaPessoa AS A ON P.PIN = A.PIN
                            INNER JOIN 
                                HardwarelessLinkPortalAmbiente AS LPA ON A.id_Area = LPA.AmbNumero
                            INNER JOIN 
                                Hardwareless AS EC ON LPA.IdHardwareless = EC.Id
                            INNER JOIN
                                tb_PessoaAcesso AS PA ON P.PIN = PA.PIN
                            INNER JOIN
                                tb_Acesso AS AC ON PA.id_Acesso = AC.id_Acesso
                            WHERE 
                                EC.Id IN (@IDSEQUIPAMENTOID)
                                AND P.PIN = @PIN;";
                }
                else
                {
                    // Two paths to the same schedules are joined with UNION ALL: the person's own
                    // group through grpNumero, and extra groups through LinkGruposPessoas.
                    // Duplicates are kept, so a schedule reached both ways, or through two
                    // terminals, appears more than once. Column 0 is the terminal id.
                    sql = @"SET NOCOUNT ON;
                        SELECT
                            EC.Id as IDEQUIPAMENTO,
                            FH.FXHENTINICIAL,
                            FH.FXHENTFINAL,
                            FH.FXHDOM,
                            FH.FXHSEG,
                            FH.FXHTER,
                            FH.FXHQUA,
                            FH.FXHQUI,
                            FH.FXHSEX,
                            FH.FXHSAB
                        FROM 
                            PESSOAS AS P
                        INNER JOIN 
                            LinkAmbientesFxhGrupos AS LG ON P.grpNumero = LG.grpNumero
                        INNER JOIN 
                            HardwarelessLinkPortalAmbiente AS LPA ON LG.ambNumero = LPA.AmbNumero
                        INNER JOIN 
                            Hardwareless AS EC ON LPA.IdHardwareless = EC.Id
                        INNER JOIN
                            FaixaHoraria as FH ON LG.fxhNumero = FH.fxhNumero
                        WHERE 
                            EC.Id IN (@IDSEQUIPAMENTOID)
                            AND P.PIN = @PIN

                        UNION ALL

                        SELECT
                            EC.Id as IDEQUIPAMENTO,
                            FH.FXHENTINICIAL,
                            FH.FXHENTFINAL,
                            FH.FXHDOM,
                            FH.FXHSEG,
                            FH.FXHTER,
                            FH.FXHQUA,
                            FH.FXHQUI,
                            FH.FXHSEX,
                            FH.FXHSAB
                        FROM 
                            PESSOAS AS P
                        INNER JOIN 
                            LinkGruposPessoas AS LGP ON P.PIN = LGP.PIN
                        INNER JOIN 
                            LinkAmbientesFxhGrupos AS LG ON LGP.grpNumero = LG.grpNumero
                        INNER JOIN 
                            HardwarelessLinkPortalAmbiente AS LPA ON LG.ambNumero = LPA.AmbNumero
                        INNER JOIN 
                            Hardwareless AS EC ON LPA.IdHardwareless = EC.Id
                        INNER JOIN
                            FaixaHoraria as FH ON LG.fxhNumero = FH.fxhNumero
                        WHERE 
                            EC.Id IN (@IDSEQUIPAMENTOID)
                            AND P.PIN = @PIN;";
                }

                // One placeholder per list entry. For example, ids [5, 9] give "@ID0" and "@ID1",
                // and the IN list becomes "EC.Id IN (@ID0,@ID1)".
                var idsequipamentoids = idEquipamento.Select((_, i) => $"@ID{i}").ToList();
                // A plain text replacement of the marker, done before NormalizeSql. An empty id
                // list gives "IN ()"; the rows that then come back, if any, or the caught
                // exception, leave the result empty.
                sql = sql.Replace("@IDSEQUIPAMENTOID", string.Join(",", idsequipamentoids));

                using DbCommand command = connection.CreateCommand();
                command.CommandText = NormalizeSql(sql);

                // Binds each id to the placeholder at the same index, so the order of names and
                // values must stay the same as the Select above.
                for (int i = 0; i < idEquipamento.Count; i++)
                {
                    AddParameter(command, $"@ID{i}", idEquipamento[i]);
                }
                // The single PIN parameter serves both the TCONNECT query and both halves of the
                // UNION ALL, since each uses the same name.
                AddParameter(command, "@PIN", pin);

                using DbDataReader reader = await command.ExecuteReaderAsync();
                // Each row becomes its own entry, even when it repeats another.
                while (await reader.ReadAsync())
                {
                    CriarPessoaHardwareless horario = new CriarPessoaHardwareless();
                    // The TCONNECT query has no equipment-id column, so its columns start one
                    // position earlier than in the other layout. Here IdEquipamento stays 0: the
                    // row holds for every terminal asked for.
                    if (sistema == "TCONNECT")
                    {
                        horario = new CriarPessoaHardwareless
                        {
                            InicioIntervalo = !reader.IsDBNull(0) ? reader.GetString(0) : string.Empty,
                            FimIntervalo = !reader.IsDBNull(1) ? reader.GetString(1) : string.Empty,
                            DiasSemana = new List<bool>
                            {
                                (!reader.IsDBNull(2) && Convert.ToInt16(reader.GetValue(2)) == 1),
                                (!reader.IsDBNull(3) && Convert.ToInt16(reader.GetValue(3)) == 1),
                                (!reader.IsDBNull(4) && Convert.ToInt16(reader.GetValue(4)) == 1),
                                (!reader.IsDBNull(5) && Convert.ToInt16(reader.GetValue(5)) == 1),
                                (!reader.IsDBNull(6) && Convert.ToInt16(reader.GetValue(6)) == 1),
                                (!reader.IsDBNull(7) && Convert.ToInt16(reader.GetValue(7)) == 1),
                                (!reader.IsDBNull(8) && Convert.ToInt16(reader.GetValue(8)) == 1)
                            }
                        };
                    }
                    else
                    {
                        // Here each entry carries the terminal id from column 0 (0 when null), and
                        // the day flags start at column 3. Convert.ToByte throws on flag values
                        // outside 0..255, which ends the loop in the catch.
                        horario = new CriarPessoaHardwareless
                        {
                            IdEquipamento = !reader.IsDBNull(0) ? Convert.ToInt32(reader.GetValue(0)) : 0,
                            InicioIntervalo = !reader.IsDBNull(1) ? reader.GetString(1) : string.Empty,
                            FimIntervalo = !reader.IsDBNull(2) ? reader.GetString(2) : string.Empty,
                            DiasSemana = new List<bool>
                            {
                                (!reader.IsDBNull(3) && Convert.ToByte(reader.GetValue(3)) == 1),
                                (!reader.IsDBNull(4) && Convert.ToByte(reader.GetValue(4)) == 1),
                                (!reader.IsDBNull(5) && Convert.ToByte(reader.GetValue(5)) == 1),
                                (!reader.IsDBNull(6) && Convert.ToByte(reader.GetValue(6)) == 1),
                                (!reader.IsDBNull(7) && Convert.ToByte(reader.GetValue(7)) == 1),
                                (!reader.IsDBNull(8) && Convert.ToByte(reader.GetValue(8)) == 1),
                                (!reader.IsDBNull(9) && Convert.ToByte(reader.GetValue(9)) == 1)
                            }
                        };

                    }
                    // Entries are added as rows are read, so if a later row throws, the rows
                    // already added are still returned.
                    horarios.Add(horario);

                }

                await _logger.LogDebugAsync("PESSOA", "GetHorarioUsuarioParaCriarAtualizarHardwarelessAsync", pin);
            }

            catch (Exception ex)
            {
                // Only logs the error. The disposal from await using still runs when the method
                // leaves.
                await _logger.LogErroAsync("PESSOA", "Erro ao obter horário do usuário para criar/atualizar hardwareless", ex);
            }

            // May be empty, complete, or partial after a caught exception, and the caller cannot
            // tell these apart.
            return horarios;
        }

        /// <summary>
        /// Builds the full list of people to send to one terminal, with name, first card, validity,
        /// optional photo and schedule. There is one entry per person and schedule row, so a person
        /// with several schedules appears several times with the same card and photo.
        /// </summary>
        public async Task<List<CriarPessoaHardwareless>> GetUsuariosComFotoECartaoParaAtualizarHardwarelessAsync(Hardwareless.Domain.Entities.Hardwareless equipamento)
        {
            DbConnection connection = _context.Database.GetDbConnection();
            // Only equipamento.Id is used by this method.
            await _logger.LogAsync("PESSOA", $"Buscando usuários com cartão e foto para atualizar hardwareless. EquipamentoId: {equipamento.Id}");
            if (string.IsNullOrEmpty(connection.ConnectionString))
            {
                return new List<CriarPessoaHardwareless>();
            }

            // Filled row by row. A caught exception returns the rows read before it.
            List<CriarPessoaHardwareless> pessoas = new();
            try
            {
                if (connection.State != ConnectionState.Open)
                {
                    await connection.OpenAsync();
                }

                string sql = "";
                if (sistema == "TCONNECT")
                {
                    // The CTE keeps active PINs (ind_Ativo = 1, id_Categoria <> 2) with an area
                    // linked to this terminal and at least one access entry. CROSS APPLY drops any
                    // PIN with no card, while OUTER APPLY keeps PINs with no photo. The final
                    // joins to tb_PessoaAcesso and tb_Acesso do not filter by terminal, so every
                    // access schedule of a kept PIN is returned. The result has fourteen columns:
                    // PIN, name, card, validity, photo, start, end and seven day flags.
                    sql = @"SET NOCOUNT ON;
                        -- CTE: obtem os PINs distintos com acesso ao equipamento (evita duplicar as subqueries caras)
                        WITH PINsComAcesso AS (
                            SELECT DISTINCT A.PIN
                            FROM tb_AreaPessoa AS A
                            INNER JOIN HardwarelessLinkPortalAmbiente AS LPA
                                ON A.id_Area = LPA.AmbNumero
                               AND LPA.IdHardwareless = @EQUIPAMENTOID
                            INNER JOIN tb_Pessoa AS P ON P.PIN = A.PIN
                            INNER JOIN tb_PessoaAcesso AS PA ON P.PIN = PA.PIN
                            INNER JOIN tb_Acesso AS AC ON PA.id_Acesso = AC.id_Acesso
                            WHERE P.ind_Ativo = 1 AND P.id_Categoria <> 2
                        )
                        SELECT
                            P.PIN,
                            P.dsc_Nome,
                            I.id_Cartao,
                            I.dt_Validade,
                            F.dsc_HashFoto,
                            AC.hr_HoraInicial,
                            AC.hr_HoraFinal,
                            AC.ind_Domingo,
                            AC.ind_Segunda,
                            AC.ind_Terca,
                            AC.ind_Quarta,
                            AC.ind_Quinta,
                            AC.ind_Sexta,
                            AC.ind_Sabado
                        FROM PINsComAcesso CA
                        INNER JOIN tb_Pessoa P ON P.PIN = CA.PIN
                        -- CROSS APPLY TOP 1: seek por indice no PIN, evita scan da tabela inteira
                        CROSS APPLY (
                            SELECT TOP 1 id_Cartao, dt_Validade
                            FROM tb_Cartao
                            WHERE PIN = CA.PIN
                            ORDER BY id_Cartao
                        ) I
                        -- OUTER APPLY: pessoa pode nao ter foto
                        OUTER APPLY (
                            SELECT TOP 1 dsc_HashFoto
                            FROM tb_Foto
                            WHERE PIN = CA.PIN
                            ORDER BY dsc_Sequencia
                        ) F
                        INNER JOIN tb_PessoaAcesso PA ON CA.PIN = PA.PIN
                        INNER JOIN tb_Acesso AC ON PA.id_Acesso = AC.id_Acesso;";

                    // The slice keeps everything before the marker text. If "FROM PINsComAcesso
                    // CA" no longer appears word for word in the query above, IndexOf returns -1
                    // and the range throws, which goes to the catch.
                    if (isSqlite)
                    {
                        // SQLite has no CROSS/OUTER APPLY: the same CTE and columns, with the first
                        // card (inner join) and the first photo (left join) chosen by ROW_NUMBER.
                        sql = sql[..sql.IndexOf("FROM PINsComAcesso CA", StringComparison.Ordinal)] + @"FROM PINsComAcesso CA
                        INNER JOIN tb_Pessoa P ON P.PIN = CA.PIN
                        INNER JOIN (
                            SELECT PIN, id_Cartao, dt_Validade,
                                   ROW_NUMBER() OVER (PARTITION BY PIN ORDER BY id_Cartao) AS RN
                            FROM tb_Cartao
                        ) I ON I.PIN = CA.PIN AND I.RN = 1
                        LEFT JOIN (
                            SELECT PIN, dsc_HashFoto,
                                   ROW_NUMBER() OVER (PARTITION BY PIN ORDER BY dsc_Sequencia) AS RN
                            FROM tb_Foto
                        ) F ON F.PIN = CA.PIN AND F.RN = 1
                        INNER JOIN tb_PessoaAcesso PA ON CA.PIN = PA.PIN
                        INNER JOIN tb_Acesso AC ON PA.id_Acesso = AC.id_Acesso;";
                    }
                }
                else
                {
                    // The CTE unites, without duplicates, enabled PINs (pesHabilitado = 1,
                    // ctgNumero <> 4) reaching this terminal through their own group or through
                    // LinkGruposPessoas. Each path then rejoins its schedules for this terminal,
                    // and UNION ALL keeps a person reached both ways in both. A PIN with no
                    // identifier is dropped by CROSS APPLY. The column order matches the TCONNECT
                    // query, so one reader index map serves both.
                    sql = @"SET NOCOUNT ON;
                        -- CTE: obtem os PINs distintos com acesso ao equipamento (evita duplicar as subqueries caras)
                        WITH PINsComAcesso AS (
                            SELECT DISTINCT P.PIN
                            FROM PESSOAS AS P
                            INNER JOIN LinkAmbientesFxhGrupos AS LG ON P.grpNumero = LG.grpNumero
                            INNER JOIN HardwarelessLinkPortalAmbiente AS LPA
                                ON LG.ambNumero = LPA.AmbNumero
                               AND LPA.IdHardwareless = @EQUIPAMENTOID
                            INNER JOIN FaixaHoraria AS FH ON LG.fxhNumero = FH.fxhNumero
                            WHERE P.pesHabilitado = 1 AND P.ctgNumero <> 4

                            UNION

                            SELECT DISTINCT P.PIN
                            FROM PESSOAS AS P
                            INNER JOIN LinkGruposPessoas AS LGP ON P.PIN = LGP.PIN
                            INNER JOIN LinkAmbientesFxhGrupos AS LG ON LGP.grpNumero = LG.grpNumero
                            INNER JOIN HardwarelessLinkPortalAmbiente AS LPA
                                ON LG.ambNumero = LPA.AmbNumero
                               AND LPA.IdHardwareless = @EQUIPAMENTOID
                            INNER JOIN FaixaHoraria AS FH ON LG.fxhNumero = FH.fxhNumero
                            WHERE P.pesHabilitado = 1 AND P.ctgNumero <> 4
                        )
                        -- Caminho 1: acesso via grpNumero da pessoa
                        SELECT
                            P.PIN, P.PESNOME, I.IDENUMINTERNO, I.IDEVALIDADE, F.FOTFOTO,
                            FH.FXHENTINICIAL, FH.FXHENTFINAL,
                            FH.FXHDOM, FH.FXHSEG, FH.FXHTER, FH.FXHQUA,
                            FH.FXHQUI, FH.FXHSEX, FH.FXHSAB
                        FROM PINsComAcesso CA
                        INNER JOIN PESSOAS P ON P.PIN = CA.PIN
                        CROSS APPLY (
                            SELECT TOP 1 IDENUMINTERNO, IDEVALIDADE
                            FROM IDENTIFICADORES
                            WHERE PIN = CA.PIN
                            ORDER BY IDENUMINTERNO
                        ) I
                        OUTER APPLY (
                            SELECT TOP 1 FOTFOTO
                            FROM FOTOS
                            WHERE PIN = CA.PIN
                            ORDER BY FOTSEQUENCIA
                        ) F
                        INNER JOIN LinkAmbientesFxhGrupos AS LG ON P.grpNumero = LG.grpNumero
                        INNER JOIN HardwarelessLinkPortalAmbiente AS LPA
                            ON LG.ambNumero = LPA.AmbNumero
                           AND LPA.IdHardwareless = @EQUIPAMENTOID
                        INNER JOIN FaixaHoraria AS FH ON LG.fxhNumero = FH.fxhNumero

                        UNION ALL

                        -- Caminho 2: acesso via LinkGruposPessoas
                        SELECT
                            P.PIN, P.PESNOME, I.IDENUMINTERNO, I.IDEVALIDADE, F.FOTFOTO,
                            FH.FXHENTINICIAL, FH.FXHENTFINAL,
                            FH.FXHDOM, FH.FXHSEG, FH.FXHTER, FH.FXHQUA,
                            FH.FXHQUI, FH.FXHSEX, FH.FXHSAB
                        FROM PINsComAcesso CA
                        INNER JOIN PESSOAS P ON P.PIN = CA.PIN
                        CROSS APPLY (
                            SELECT TOP 1 IDENUMINTERNO, IDEVALIDADE
                            FROM IDENTIFICADORES
                            WHERE PIN = CA.PIN
                            ORDER BY IDENUMINTERNO
                        ) I
                        OUTER APPLY (
                            SELECT TOP 1 FOTFOTO
                            FROM FOTOS
                            WHERE PIN = CA.PIN
                            ORDER BY FOTSEQUENCIA
                        ) F
                        INNER JOIN LinkGruposPessoas AS LGP ON P.PIN = LGP.PIN
                        INNER JOIN LinkAmbientesFxhGrupos AS LG ON LGP.grpNumero = LG.grpNumero
                        INNER JOIN HardwarelessLinkPortalAmbiente AS LPA
                            ON LG.ambNumero = LPA.AmbNumero
                           AND LPA.IdHardwareless = @EQUIPAMENTOID
                        INNER JOIN FaixaHoraria AS FH ON LG.fxhNumero = FH.fxhNumero;";
                }

                using DbCommand command = connection.CreateCommand();
                // Under SQLite, SELECT TOP 1 becomes SELECT and SET NOCOUNT ON is removed. The
                // SQLite TCONNECT text no longer contains TOP 1, so for it only the NOCOUNT
                // removal applies.
                command.CommandText = NormalizeSql(sql);
                // The same parameter name is used several times in both layouts, so this single
                // binding fills all of those uses.
                AddParameter(command, "@EQUIPAMENTOID", equipamento.Id);

                using DbDataReader reader = await command.ExecuteReaderAsync();
                // Column positions 0–13 are the same in both layouts. Only the integer conversion
                // of the day flags and the interval defaults differ.
                while (await reader.ReadAsync())
                {
                    DateTime cartaoValidade = new DateTime();
                    // Same yyyyMMdd rule as GetPessoaParaCriarAtualizarAsync: an unparseable or
                    // null validity leaves DateTime.MinValue.
                    if (!reader.IsDBNull(3) && DateTime.TryParseExact(reader.GetString(3), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt))
                    {
                        cartaoValidade = dt.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                    }

                    string? fotoBase64 = null;
                    if (!reader.IsDBNull(4))
                    {
                        // The photo must come back as binary. Any other type throws here and ends
                        // the read in the catch.
                        fotoBase64 = Convert.ToBase64String((byte[])reader[4]);
                    }

                    // Filled field by field, so each branch below sets every property the caller
                    // reads.
                    Hardwareless.Domain.Entities.CriarPessoaHardwareless pessoaAdicionar = new Hardwareless.Domain.Entities.CriarPessoaHardwareless();
                    if (sistema == "TCONNECT")
                    {
                        pessoaAdicionar.PIN = !reader.IsDBNull(0) ? reader.GetString(0) : string.Empty;
                        pessoaAdicionar.Nome = !reader.IsDBNull(1) ? reader.GetString(1) : string.Empty;
                        // No IsDBNull check here. Convert.ToString on a DBNull value yields an
                        // empty string, so a null card still gives "" and not null.
                        pessoaAdicionar.CartaoNumero = Convert.ToString(reader[2]) ?? string.Empty;
                        pessoaAdicionar.CartaoValidade = cartaoValidade;
                        pessoaAdicionar.FotoBase64 = fotoBase64;
                        // Null interval ends stay empty strings in this layout.
                        pessoaAdicionar.InicioIntervalo = !reader.IsDBNull(5) ? reader.GetString(5) : string.Empty;
                        pessoaAdicionar.FimIntervalo = !reader.IsDBNull(6) ? reader.GetString(6) : string.Empty;
                        // Read with Convert.ToInt16. A flag counts as set only when it equals 1,
                        // and null or any other value gives false. List index 0 is the ind_Domingo
                        // column and index 6 is ind_Sabado.
                        pessoaAdicionar.DiasSemana = new List<bool>
                            {
                                (!reader.IsDBNull(7) && Convert.ToInt16(reader.GetValue(7)) == 1),
                                (!reader.IsDBNull(8) && Convert.ToInt16(reader.GetValue(8)) == 1),
                                (!reader.IsDBNull(9) && Convert.ToInt16(reader.GetValue(9)) == 1),
                                (!reader.IsDBNull(10) && Convert.ToInt16(reader.GetValue(10)) == 1),
                                (!reader.IsDBNull(11) && Convert.ToInt16(reader.GetValue(11)) == 1),
                                (!reader.IsDBNull(12) && Convert.ToInt16(reader.GetValue(12)) == 1),
                                (!reader.IsDBNull(13) && Convert.ToInt16(reader.GetValue(13)) == 1)
                            };
                    }
                    else
                    {
                        pessoaAdicionar.PIN = !reader.IsDBNull(0) ? reader.GetString(0) : string.Empty;
                        pessoaAdicionar.Nome = !reader.IsDBNull(1) ? reader.GetString(1) : string.Empty;
                        pessoaAdicionar.CartaoNumero = reader.IsDBNull(2) ? string.Empty : Convert.ToString(reader.GetValue(2)) ?? string.Empty;
                        pessoaAdicionar.CartaoValidade = cartaoValidade;
                        pessoaAdicionar.FotoBase64 = fotoBase64;
                        // In this layout a missing start or end falls back to "0000" and "2359",
                        // the full day in the same four-digit form the interval columns use.
                        pessoaAdicionar.InicioIntervalo = !reader.IsDBNull(5) ? reader.GetString(5) : "0000";
                        pessoaAdicionar.FimIntervalo = !reader.IsDBNull(6) ? reader.GetString(6) : "2359";
                        // Read with Convert.ToByte. A value outside 0..255 throws and ends the
                        // loop in the catch, keeping the rows already added.
                        pessoaAdicionar.DiasSemana = new List<bool>
                            {
                                (!reader.IsDBNull(7) && Convert.ToByte(reader.GetValue(7)) == 1),
                                (!reader.IsDBNull(8) && Convert.ToByte(reader.GetValue(8)) == 1),
                                (!reader.IsDBNull(9) && Convert.ToByte(reader.GetValue(9)) == 1),
                                (!reader.IsDBNull(10) && Convert.ToByte(reader.GetValue(10)) == 1),
                                (!reader.IsDBNull(11) && Convert.ToByte(reader.GetValue(11)) == 1),
                                (!reader.IsDBNull(12) && Convert.ToByte(reader.GetValue(12)) == 1),
                                (!reader.IsDBNull(13) && Convert.ToByte(reader.GetValue(13)) == 1)
                            };
                    }

                    // One entry per result row. Duplicated rows from the two paths are not merged
                    // here.
                    pessoas.Add(pessoaAdicionar);
                }
                // Logs the entry count, which counts rows rather than distinct people.
                await _logger.LogDebugAsync("PESSOA", "GetUsuariosComFotoECartaoParaAtualizarHardwarelessAsync", $"Total: {pessoas.Count}");
            }
            catch (Exception ex)
            {
                // Only logs. The finally below still closes the shared connection.
                await _logger.LogErroAsync("PESSOA", "Erro ao obter usuários com cartão e foto para atualizar hardwareless", ex);
            }
            finally
            {
                // Closes the shared connection whenever it is open at this point, including when
                // it was open before the call.
                if (connection.State == ConnectionState.Open)
                {
                    await connection.CloseAsync();
                }
            }

            // May be partial after a caught exception.
            return pessoas;
        }

        /// <summary>
        /// Like the photo variant but without photos: people with at least one card and their
        /// schedules for one terminal, one entry per schedule row. The day-flag columns start at
        /// index 6 because there is no photo column.
        /// </summary>
        public async Task<List<CriarPessoaHardwareless>> GetUsuariosComCartaoParaAtualizarHardwarelessAsync(Hardwareless.Domain.Entities.Hardwareless equipamento)
        {
            DbConnection connection = _context.Database.GetDbConnection();
            await _logger.LogAsync("PESSOA", $"Buscando usuários com cartão para atualizar hardwareless. EquipamentoId: {equipamento.Id}");
            if (string.IsNullOrEmpty(connection.ConnectionString))
            {
                return new List<CriarPessoaHardwareless>();
            }

            List<CriarPessoaHardwareless> pessoas = new();
            try
            {
                if (connection.State != ConnectionState.Open)
                {
                    await connection.OpenAsync();
                }

                string sql = "";
                if (sistema == "TCONNECT")
                {
                    // Joins Hardwareless directly on its AmbNumero rather than through
                    // HardwarelessLinkPortalAmbiente. The LEFT JOIN plus "I.PIN IS NOT NULL" keeps
                    // only people with a card, choosing the lowest id_Cartao with no preference
                    // for enabled cards. Filters are ind_Ativo = 1 and id_Categoria <> 2.
                    sql = @"SET NOCOUNT ON;
                            SELECT
                                P.PIN,
                                P.dsc_Nome,
                                I.id_Cartao,
                                I.dt_Validade,
                                AC.hr_HoraInicial,
                                AC.hr_HoraFinal,
                                AC.ind_Domingo,
                                AC.ind_Segunda,
                                AC.ind_Terca,
                                AC.ind_Quarta,
                                AC.ind_Quinta,
                                AC.ind_Sexta,
                                AC.ind_Sabado
                            FROM 
                                tb_Pessoa AS P
							LEFT JOIN (
                                SELECT
                                    I.*,
                                    ROW_NUMBER() OVER (PARTITION BY I.PIN ORDER BY I.id_Cartao) AS RN
                                FROM tb_Cartao I
                            ) I ON P.PIN = I.PIN AND I.RN = 1
						INNER JOIN
                                tb_PessoaAcesso PA ON P.PIN = PA.PIN
						INNER JOIN 
                                tb_Acesso AC ON PA.id_Acesso = AC.id_Acesso
						INNER JOIN 
                                tb_AreaPessoa A ON P.PIN = A.PIN
						INNER JOIN 
                                Hardwareless HL ON A.id_Area = HL.AmbNumero
                            WHERE
                                I.PIN IS NOT NULL
                                AND HL.Id = @EQUIPAMENTOID
                                AND P.ind_Ativo = 1
                                AND P.id_Categoria <> 2;";
                }
                else
                {
                    // Two UNION ALL halves, by own group and by LinkGruposPessoas, each limited to
                    // enabled people (pesHabilitado = 1, ctgNumero <> 4) with an identifier,
                    // taking the lowest IDENUMINTERNO. A person reached both ways appears twice.
                    sql = @"SET NOCOUNT ON;
                            SELECT
                                P.PIN,
                                P.PESNOME,
                                I.IDENUMINTERNO,
                                I.IDEVALIDADE,
                                FH.FXHENTINICIAL,
                                FH.FXHENTFINAL,
                                FH.FXHDOM,
                                FH.FXHSEG,
                                FH.FXHTER,
                                FH.FXHQUA,
                                FH.FXHQUI,
                                FH.FXHSEX,
                                FH.FXHSAB
                            FROM 
                                PESSOAS AS P
                            LEFT JOIN (
                                SELECT
                                    I.*,
                                    ROW_NUMBER() OVER (PARTITION BY I.PIN ORDER BY I.IDENUMINTERNO) AS RN
                                FROM IDENTIFICADORES I
                            ) I ON P.PIN = I.PIN AND I.RN = 1
                            INNER JOIN 
                                LinkAmbientesFxhGrupos AS LG ON P.grpNumero = LG.grpNumero
                            INNER JOIN 
                                Hardwareless AS EC ON LG.ambNumero = EC.AmbNumero
                            INNER JOIN
                                FaixaHoraria as FH ON LG.fxhNumero = FH.fxhNumero
                            WHERE 
                                I.PIN IS NOT NULL
                                AND EC.Id = @EQUIPAMENTOID
                                AND P.pesHabilitado = 1
                                AND P.ctgNumero <> 4
                            UNION ALL
                            SELECT
                                P.PIN,
                                P.PESNOME,
                                I.IDENUMINTERNO,
                                I.IDEVALIDADE,
                                FH.FXHENTINICIAL,
                                FH.FXHENTFINAL,
                                FH.FXHDOM,
                                FH.FXHSEG,
                                FH.FXHTER,
                                FH.FXHQUA,
                                FH.FXHQUI,
                                FH.FXHSEX,
                                FH.FXHSAB
                            FROM 
                                PESSOAS AS P
                            LEFT JOIN (
                                SELECT
                                    I.*,
                                    ROW_NUMBER() OVER (PARTITION BY I.PIN ORDER BY I.IDENUMINTERNO) AS RN
                                FROM IDENTIFICADORES I
                            ) I ON P.PIN = I.PIN AND I.RN = 1
                            INNER JOIN 
                                LinkGruposPessoas AS LGP ON P.PIN = LGP.PIN
                            INNER JOIN 
                                LinkAmbientesFxhGrupos AS LG ON LGP.grpNumero = LG.grpNumero
                            INNER JOIN 
                                Hardwareless AS EC ON LG.ambNumero = EC.AmbNumero
                            INNER JOIN
                                FaixaHoraria as FH ON LG.fxhNumero = FH.fxhNumero
                            WHERE 
                                I.PIN IS NOT NULL
                                AND EC.Id = @EQUIPAMENTOID
                                AND P.pesHabilitado = 1
                                AND P.ctgNumero <> 4;";
                }

                using DbCommand command = connection.CreateCommand();
                // Neither query here uses TOP 1, so under SQLite only the SET NOCOUNT ON prefix is
                // removed.
                command.CommandText = NormalizeSql(sql);
                // A single binding covers every use of @EQUIPAMENTOID in both halves of the union.
                AddParameter(command, "@EQUIPAMENTOID", equipamento.Id);

                using DbDataReader reader = await command.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    DateTime cartaoValidade = new DateTime();
                    // Same yyyyMMdd parse as the other readers. A null or malformed value leaves
                    // DateTime.MinValue.
                    if (!reader.IsDBNull(3) && DateTime.TryParseExact(reader.GetString(3), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt))
                    {
                       // These steps add 23 hours, 59 minutes and 59 seconds one at a time, giving
                       // the same end-of-day value as the one-line form in the other methods.
                       DateTime dataHoraPortal = dt.Date;
                        dataHoraPortal = dataHoraPortal.AddHours(23);
                        dataHoraPortal = dataHoraPortal.AddMinutes(59);
                        cartaoValidade = dataHoraPortal.AddSeconds(59);
                    }

                    // Both layouts are read with this single mapping: 0 PIN, 1 name, 2 card, 3
                    // validity, 4 start, 5 end, 6–12 day flags. Null intervals stay empty strings
                    // with no "0000"/"2359" fallback.
                    Hardwareless.Domain.Entities.CriarPessoaHardwareless pessoaAdicionar = new Hardwareless.Domain.Entities.CriarPessoaHardwareless
                    {
                        PIN = !reader.IsDBNull(0) ? reader.GetString(0) : string.Empty,
                        Nome = !reader.IsDBNull(1) ? reader.GetString(1) : string.Empty,
                        CartaoNumero = reader.IsDBNull(2) ? string.Empty : Convert.ToString(reader.GetValue(2)) ?? string.Empty,
                        CartaoValidade = cartaoValidade,
                        InicioIntervalo = !reader.IsDBNull(4) ? reader.GetString(4) : string.Empty,
                        FimIntervalo = !reader.IsDBNull(5) ? reader.GetString(5) : string.Empty,
                        DiasSemana = new List<bool>
                        {
                            (!reader.IsDBNull(6) && Convert.ToByte(reader.GetValue(6)) == 1),
                            (!reader.IsDBNull(7) && Convert.ToByte(reader.GetValue(7)) == 1),
                            (!reader.IsDBNull(8) && Convert.ToByte(reader.GetValue(8)) == 1),
                            (!reader.IsDBNull(9) && Convert.ToByte(reader.GetValue(9)) == 1),
                            (!reader.IsDBNull(10) && Convert.ToByte(reader.GetValue(10)) == 1),
                            (!reader.IsDBNull(11) && Convert.ToByte(reader.GetValue(11)) == 1),
                            (!reader.IsDBNull(12) && Convert.ToByte(reader.GetValue(12)) == 1)
                        }
                    };

                    // Rows are added as read, so a later failure still returns the earlier ones.
                    pessoas.Add(pessoaAdicionar);
                }
                // The logged total counts rows, not distinct people.
                await _logger.LogDebugAsync("PESSOA", "GetUsuariosComCartaoParaAtualizarHardwarelessAsync", $"Total: {pessoas.Count}");
            }
            catch (Exception ex)
            {
                // Only logs. The finally still closes the shared connection.
                await _logger.LogErroAsync("PESSOA", "Erro ao obter usuários com cartão para atualizar hardwareless", ex);
            }
            finally
            {
                if (connection.State == ConnectionState.Open)
                {
                    await connection.CloseAsync();
                }
            }

            return pessoas;
        }

        /// <summary>
        /// Stores the area or environment a person is now in. The result is true when at least one
        /// row was updated, and false for an unknown PIN or for any exception.
        /// </summary>
        public async Task<bool> AtualizarAmbientePessoaAsync(string pin, short ambNumero)
        {
            await _logger.LogAsync("PESSOA", $"Atualizando ambiente da pessoa. PIN: {pin}, Ambiente: {ambNumero}");
            // No manual connection handling here. ExecuteSqlInterpolatedAsync opens and closes the
            // context's connection itself when it is not already open.
            try
            {
                int linhasAfetadas;
                if (sistema == "TCONNECT")
                {
                    // Each interpolated value becomes a database parameter rather than being
                    // pasted into the text, so PIN characters cannot change the statement.
                    // NormalizeSql is not applied to this command.
                    linhasAfetadas = await _context.Database.ExecuteSqlInterpolatedAsync(
                        $@"UPDATE tb_Pessoa SET id_AreaAtual = {ambNumero} WHERE PIN = {pin}"
                    );
                }
                else
                {
                    // Besides the environment, this layout also sets the last-passage field to the
                    // database server's current time formatted as yyyyMMddHHmmss, so the timestamp
                    // comes from the server clock, not the application's.
                    linhasAfetadas = await _context.Database.ExecuteSqlInterpolatedAsync(
                        $@"UPDATE PESSOAS SET AMBNUMERO = {ambNumero}, PESDATAHORAULTIMAPASSAGEM = FORMAT(GETDATE(),'yyyyMMddHHmmss') WHERE PIN = {pin}"
                    );
                }
                await _logger.LogDebugAsync("PESSOA", "AtualizarAmbientePessoaAsync", $"Linhas afetadas: {linhasAfetadas}");
                // Several rows with the same PIN still count as success. Zero rows, for an unknown
                // PIN, gives false without an error log.
                return linhasAfetadas > 0;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("PESSOA", "Erro ao atualizar ambiente - PIN " + pin, ex);
                // The failure is logged with the PIN and reported only as false, so callers cannot
                // tell an error from a missing PIN.
                return false;

            }

        }

        /// <summary>
        /// Returns which portal of each given terminal the PIN is allowed through. Each entry has
        /// IdHardwareless and PortalId but no PIN.
        /// </summary>
        public async Task<List<Portal>> GetPortaisDosEquipamentosPorPessoaAsync(string pin, List<int> idEquipamento)
        {
            DbConnection sharedConnection = _context.Database.GetDbConnection();
            // Only for the log message. The SQL receives the ids as separate parameters.
            string ids = string.Join(",", idEquipamento);
            await _logger.LogAsync("PESSOA", $"Buscando portais do usuário para criar/atualizar hardwareless. PIN: {pin}, EquipamentoId: {ids}");
            string? connectionString = _context.Database.GetConnectionString();
            if (string.IsNullOrEmpty(connectionString))
            {
                return new List<Portal>();
            }

            List<Portal> horarios = new();
            // Same separate-connection pattern as GetHorariosUsuarioParaEnviarHardwarelessAsync:
            // the same provider type, built before the try, and disposed by await using.
            await using DbConnection connection = (DbConnection)Activator.CreateInstance(sharedConnection.GetType(), connectionString)!;

            try
            {
                await connection.OpenAsync();

                string sql = "";
                if (sistema == "TCONNECT")
                {
                    // DISTINCT leaves one row per terminal and portal pair the PIN reaches through
                    // its areas and access entries.
                    sql = @"SET NOCOUNT ON;
                            SELECT DISTINCT
                                EC.Id as IDEQUIPAMENTO,
                                LPA.PORTALID
                            FROM 
                                tb_AreaPessoa AS P
                            INNER JOIN 
                                tb_AreaPessoa AS A ON P.PIN = A.PIN
                            INNER JOIN 
                                HardwarelessLinkPortalAmbiente AS LPA ON A.id_Area = LPA.AmbNumero
                            INNER JOIN 
                                Hardwareless AS EC ON LPA.IdHardwareless = EC.Id
                            INNER JOIN
                                tb_PessoaAcesso AS PA ON P.PIN = PA.PIN
                            INNER JOIN
                                tb_Acesso AS AC ON PA.id_Acesso = AC.id_Acesso
                            WHERE 
                                EC.Id IN (@IDSEQUIPAMENTOID)
                                AND P.PIN = @PIN;";
                }
                else
                {
                    // Without DISTINCT and with UNION ALL, the same terminal and portal can be
                    // returned more than once, once per group link and schedule joined.
                    sql = @"SET NOCOUNT ON;
                        SELECT
                            EC.Id as IDEQUIPAMENTO,
                            LPA.PORTALID
                        FROM 
                            PESSOAS AS P
                        INNER JOIN 
                            LinkAmbientesFxhGrupos AS LG ON P.grpNumero = LG.grpNumero
                        INNER JOIN 
                            HardwarelessLinkPortalAmbiente AS LPA ON LG.ambNumero = LPA.AmbNumero
                        INNER JOIN 
                            Hardwareless AS EC ON LPA.IdHardwareless = EC.Id
                        INNER JOIN
                            FaixaHoraria as FH ON LG.fxhNumero = FH.fxhNumero
                        WHERE 
                            EC.Id IN (@IDSEQUIPAMENTOID)
                            AND P.PIN = @PIN
                        UNION ALL
                        SELECT
                            EC.Id as IDEQUIPAMENTO,
                            LPA.PORTALID
                        FROM 
                            PESSOAS AS P
                        INNER JOIN 
                            LinkGruposPessoas AS LGP ON P.PIN = LGP.PIN
                        INNER JOIN 
                            LinkAmbientesFxhGrupos AS LG ON LGP.grpNumero = LG.grpNumero
                        INNER JOIN 
                            HardwarelessLinkPortalAmbiente AS LPA ON LG.ambNumero = LPA.AmbNumero
                        INNER JOIN 
                            Hardwareless AS EC ON LPA.IdHardwareless = EC.Id
                        INNER JOIN
                            FaixaHoraria as FH ON LG.fxhNumero = FH.fxhNumero
                        WHERE 
                            EC.Id IN (@IDSEQUIPAMENTOID)
                            AND P.PIN = @PIN;";
                }

                // Same placeholder scheme as the schedule lookup. For example, ids [3, 7] make
                // "EC.Id IN (@ID0,@ID1)", bound to 3 and 7 below.
                var idsequipamentoids = idEquipamento.Select((_, i) => $"@ID{i}").ToList();
                sql = sql.Replace("@IDSEQUIPAMENTOID", string.Join(",", idsequipamentoids));

                using DbCommand command = connection.CreateCommand();
                command.CommandText = NormalizeSql(sql);

                // Values are bound in list order, matching the generated names index for index.
                for (int i = 0; i < idEquipamento.Count; i++)
                {
                    AddParameter(command, $"@ID{i}", idEquipamento[i]);
                }
                AddParameter(command, "@PIN", pin);

                using DbDataReader reader = await command.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    // A null terminal id becomes 0 and a null portal id becomes 1. Both go through
                    // Convert.ToByte, so a terminal id or portal id above 255 throws
                    // OverflowException, which ends the loop in the catch with the portals already
                    // read.
                    Portal horario = new Portal
                    {
                        IdHardwareless = !reader.IsDBNull(0) ? Convert.ToByte(reader.GetValue(0)) : (byte)0, 
                        PortalId = !reader.IsDBNull(1) ? Convert.ToByte(reader.GetValue(1)) : (byte)1     
                    };

                    horarios.Add(horario);
                }

                await _logger.LogDebugAsync("PESSOA", "GetHorarioUsuarioParaCriarAtualizarHardwarelessAsync", pin);
            }

            catch (Exception ex)
            {
                await _logger.LogErroAsync("PESSOA", "Erro ao obter portais do usuário para criar/atualizar hardwareless", ex);
            }

            // May be partial after a caught exception, and duplicates from the union are not
            // removed.
            return horarios;
        }

        /// <summary>
        /// The reverse of the previous lookup: for one terminal and many PINs, returns each PIN's
        /// portal, with the PIN set on every entry so the caller can group the results.
        /// </summary>
        public async Task<List<Portal>> GetPortaisDasPessoasPorEquipamentoAsync(List<string> pins, int idEquipamento)
        {
            DbConnection sharedConnection = _context.Database.GetDbConnection();
            // Also the text of the success debug log below.
            string pinList = string.Join(",", pins);
            await _logger.LogAsync("PESSOA", $"Buscando portais dos usuários para o equipamento. PINs: {pinList}, EquipamentoId: {idEquipamento}");
            string? connectionString = _context.Database.GetConnectionString();
            if (string.IsNullOrEmpty(connectionString))
            {
                return new List<Portal>();
            }

            List<Portal> portais = new();
            // A separate connection of the shared connection's type, constructed outside the try
            // and disposed by await using on every exit.
            await using DbConnection connection = (DbConnection)Activator.CreateInstance(sharedConnection.GetType(), connectionString)!;

            try
            {
                await connection.OpenAsync();

                string sql = "";
                if (sistema == "TCONNECT")
                {
                    // DISTINCT over terminal, portal and PIN gives one row per PIN and portal.
                    sql = @"SET NOCOUNT ON;
                            SELECT DISTINCT
                                EC.Id as IDEQUIPAMENTO,
                                LPA.PORTALID,
                                P.PIN
                            FROM 
                                tb_AreaPessoa AS P
                            INNER JOIN 
                                tb_AreaPessoa AS A ON P.PIN = A.PIN
                            INNER JOIN 
                                HardwarelessLinkPortalAmbiente AS LPA ON A.id_Area = LPA.AmbNumero
                            INNER JOIN 
                                Hardwareless AS EC ON LPA.IdHardwareless = EC.Id
                            INNER JOIN
                                tb_PessoaAcesso AS PA ON P.PIN = PA.PIN
                            INNER JOIN
                                tb_Acesso AS AC ON PA.id_Acesso = AC.id_Acesso
                            WHERE 
                                EC.Id = @IDEQUIPAMENTO
                                AND P.PIN IN (@PINLIST);";
                }
                else
                {
                    // Two UNION ALL halves by own group and by LinkGruposPessoas. Duplicates are
                    // kept.
                    sql = @"SET NOCOUNT ON;
                        SELECT
                            EC.Id as IDEQUIPAMENTO,
                            LPA.PORTALID,
                            P.PIN
                        FROM 
                            PESSOAS AS P
                        INNER JOIN 
                            LinkAmbientesFxhGrupos AS LG ON P.grpNumero = LG.grpNumero
                        INNER JOIN 
                            HardwarelessLinkPortalAmbiente AS LPA ON LG.ambNumero = LPA.AmbNumero
                        INNER JOIN 
                            Hardwareless AS EC ON LPA.IdHardwareless = EC.Id
                        INNER JOIN
                            FaixaHoraria as FH ON LG.fxhNumero = FH.fxhNumero
                        WHERE 
                            EC.Id = @IDEQUIPAMENTO
                            AND P.PIN IN (@PINLIST)
                        UNION ALL
                        SELECT
                            EC.Id as IDEQUIPAMENTO,
                            LPA.PORTALID,
                            P.PIN
                        FROM 
                            PESSOAS AS P
                        INNER JOIN 
                            LinkGruposPessoas AS LGP ON P.PIN = LGP.PIN
                        INNER JOIN 
                            LinkAmbientesFxhGrupos AS LG ON LGP.grpNumero = LG.grpNumero
                        INNER JOIN 
                            HardwarelessLinkPortalAmbiente AS LPA ON LG.ambNumero = LPA.AmbNumero
                        INNER JOIN 
                            Hardwareless AS EC ON LPA.IdHardwareless = EC.Id
                        INNER JOIN
                            FaixaHoraria as FH ON LG.fxhNumero = FH.fxhNumero
                        WHERE 
                            EC.Id = @IDEQUIPAMENTO
                            AND P.PIN IN (@PINLIST);";
                }

                // One parameter per PIN. For example, pins ["10", "20"] turn "P.PIN IN (@PINLIST)"
                // into "P.PIN IN (@PIN0,@PIN1)". An empty list leaves "IN ()", and either no rows
                // or a caught exception then gives an empty result.
                var pinParams = pins.Select((_, i) => $"@PIN{i}").ToList();
                sql = sql.Replace("@PINLIST", string.Join(",", pinParams));

                using DbCommand command = connection.CreateCommand();
                command.CommandText = NormalizeSql(sql);

                // Binds each PIN at the index its placeholder was generated with.
                for (int i = 0; i < pins.Count; i++)
                {
                    AddParameter(command, $"@PIN{i}", pins[i]);
                }
                // A single binding serves every use of @IDEQUIPAMENTO in both halves of the union.
                AddParameter(command, "@IDEQUIPAMENTO", idEquipamento);

                using DbDataReader reader = await command.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    // Column 2 is the PIN, which the single-PIN lookup does not return. The
                    // defaults and the 0..255 Convert.ToByte limit on terminal id and portal id
                    // match GetPortaisDosEquipamentosPorPessoaAsync.
                    Portal portal = new Portal
                    {
                        IdHardwareless = !reader.IsDBNull(0) ? Convert.ToByte(reader.GetValue(0)) : (byte)0,
                        PortalId = !reader.IsDBNull(1) ? Convert.ToByte(reader.GetValue(1)) : (byte)1,
                        PIN = !reader.IsDBNull(2) ? reader.GetString(2) : string.Empty
                    };

                    portais.Add(portal);
                }

                await _logger.LogDebugAsync("PESSOA", "GetPortaisDasPessoasPorEquipamentoAsync", pinList);
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("PESSOA", "Erro ao obter portais das pessoas por equipamento", ex);
            }

            // May be partial after a caught exception.
            return portais;
        }

        /// <summary>
        /// Adapts query text written for SQL Server so SQLite can parse it. For any other provider
        /// the text is returned unchanged.
        /// </summary>
        private string NormalizeSql(string sql)
        {
            if (!isSqlite)
            {
                return sql;
            }

            // Both replacements ignore case. SET NOCOUNT ON; is removed completely, and SELECT TOP
            // 1 loses only the TOP 1, so "SELECT TOP 1 PIN FROM X" becomes "SELECT PIN FROM X". No
            // other SQL Server syntax is rewritten.
            return sql
                .Replace("SET NOCOUNT ON;", string.Empty, StringComparison.OrdinalIgnoreCase)
                .Replace("SELECT TOP 1", "SELECT", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Adds one named parameter to the command. The provider works out the database type from
        /// the runtime type of value.
        /// </summary>
        private static void AddParameter(DbCommand command, string name, object? value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            // A null value is sent as DBNull.Value, the value ADO.NET providers use for SQL NULL.
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }
    }
}
