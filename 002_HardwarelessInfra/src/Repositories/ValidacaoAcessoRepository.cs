/*
 * Gathers, for one PIN, the rows that an access check needs: the person's identifiers, the
 * equipment found by IP address, that equipment's link to an area for the given portal, the area
 * itself and the entry time windows. One of two SQL queries is chosen by the configured system
 * value. The chosen query runs on the EF Core context's own DbConnection with three parameters,
 * and each row is mapped into a DadosValidacaoAcesso, with database nulls becoming null, zero,
 * false, or a relay time of 5. Exceptions are logged and not rethrown, so callers get whatever
 * rows were read before a failure, possibly none.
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
using System.Runtime.CompilerServices;


namespace Hardwareless.Infra.Repositories
{
    /// <summary>
    /// Holds no per-call state beyond the injected context, logger and system value, so concurrent
    /// calls share only the context's single connection.
    /// </summary>
    public class ValidacaoAcessoRepository : IValidacaoAcessoRepository
    {
        /// <summary>
        /// Used only to borrow its underlying DbConnection for raw SQL; no entity tracking or LINQ
        /// is involved.
        /// </summary>
        private readonly ApplicationDbContext _context;
        private readonly IFileLoggerService _logger;
        /// <summary>
        /// Decides which of the two database schemas the query targets; it is compared exactly
        /// against "TCONNECT", so case or spacing differences fall through to the other schema.
        /// </summary>
        private readonly string sistema;

        public ValidacaoAcessoRepository(
            ApplicationDbContext context,
            IFileLoggerService logger,
            IOptions<ControlIdApiSettings> settings)
        {
            _context = context;
            _logger = logger;
            // The settings value is read once here, so the schema choice is fixed for the life of
            // this repository instance.
            this.sistema = settings.Value.Sistema;
        }

        /// <summary>
        /// Returns one DadosValidacaoAcesso per result row, with rows whose IdeHabilitado is 1
        /// first. Because the joins can multiply rows per person, callers may receive several rows
        /// for a single PIN. An empty list means no rows, an empty connection string or a failure
        /// that happened before the first row.
        /// </summary>
        public async Task<List<DadosValidacaoAcesso>> ObterDadosValidacaoAcessoAsync(string pin, string ipEquipamento, string portalId)
        {
            // This is the context's own connection object, so opening and closing it here also
            // changes the state the context sees.
            var connection = _context.Database.GetDbConnection();
            // Returns before anything is opened or logged, so nothing is recorded for this case.
            if (string.IsNullOrEmpty(connection.ConnectionString))
                return new List<DadosValidacaoAcesso>();

            string sql;

            // Created outside the try so that the catch block can report the first row read and
            // the method can still return the partial list.
            var list = new List<DadosValidacaoAcesso>();

            try
            {
                // Opens only when needed, but the finally block closes it whenever it is open,
                // including when it was already open before this call.
                if (connection.State != ConnectionState.Open)
                    await connection.OpenAsync();

                // Any other value, including null or an empty string, selects the second query.
                if (sistema == "TCONNECT"){
                    // Starts from the person with the given PIN and uses only LEFT joins, so a
                    // person still yields rows when they have no card, no equipment matches the
                    // IP, or no portal link exists; those columns then come back null. The
                    // equipment is matched by IP alone, not through the person. OUTER APPLY takes
                    // the single visitor record with the highest id for this PIN to supply
                    // PINApresentante. Rows multiply by cards times access entries. The ORDER BY
                    // puts IdeHabilitado = 1 first, then the rest by descending value; for example
                    // 0, 1, NULL, 2 come out as 1, 2, 0, NULL.
                    sql = @"SET NOCOUNT ON;
                        SELECT *
                        FROM
                        (
                            SELECT
                                I.dsc_Interno AS IdeNumInterno,
                                I.ind_Ativo AS IdeHabilitado,
                                I.dt_Validade AS IdeValidade,
                                I.id_TipoCartao AS IdeCategoria,
                                P.PIN,
                                V.dsc_PINVisitado AS PINApresentante,
                                H.Id AS EquipamentoId,
                                H.Ip AS EquipamentoIp,
                                H.Descricao AS EquipamentoDescricao,
                                LPA.AmbNumero, -- Agora mapeado a partir da nova tabela de vínculo
                                H.SecBox AS EquipamentoSecBox,
                                H.TempoRele,
                                A.dsc_Area AS AmbDescricao,
                                A.ind_AntiDuplaEntrada AS AmbAntiDuplaEntrada,
                                P.ind_DuplaEntrada AS PesAntiDuplaEntrada,
                                P.id_AreaAtual AS PesAmbNumero,
                                AC.hr_HoraInicial AS FxhEntInicial,
                                AC.hr_HoraFinal AS FxhEntFinal,
                                AC.ind_Domingo AS FxhDom,
                                AC.ind_Segunda AS FxhSeg,
                                AC.ind_Terca AS FxhTer,
                                AC.ind_Quarta AS FxhQua,
                                AC.ind_Quinta AS FxhQui,
                                AC.ind_Sexta AS FxhSex,
                                AC.ind_Sabado AS FxhSab,
                                LPA.BaixaProvisorio AS EquipamentoBaixaProvisorio,
                                LPA.BaixaVisitante AS EquipamentoBaixaVisitante,
                                LPA.PassagemAuto AS EquipamentoPassagemAuto
                            FROM tb_Pessoa P
                            LEFT JOIN tb_Cartao I ON I.PIN = P.PIN
                            LEFT JOIN Hardwareless H ON H.Ip = @IPEQUIPAMENTO
                            -- Nova tabela intermediária injetada com o filtro do portal:
                            LEFT JOIN HardwarelessLinkPortalAmbiente LPA ON LPA.HardwarelessId = H.Id AND LPA.portalId = @PORTALID
                            -- Ajuste nos JOINs abaixo para usarem a área vinda da tabela de vínculo (LPA):
                            LEFT JOIN tb_Area A ON LPA.AmbNumero = A.id_Area
                            LEFT JOIN tb_AreaPessoa AP ON P.PIN = AP.PIN AND AP.id_Area = LPA.AmbNumero
                            LEFT JOIN tb_PessoaAcesso PA ON P.PIN = PA.PIN
                            LEFT JOIN tb_Acesso AC ON PA.id_Acesso = AC.id_Acesso
                            OUTER APPLY (
                                SELECT TOP 1 *
                                FROM tb_VisitanteVisitado VV
                                WHERE VV.dsc_PINVisitante = P.PIN
                                ORDER BY VV.id_VisitanteVisitado DESC
                            ) V
                            WHERE P.PIN = @PIN
                        ) X
                        ORDER BY
                            CASE  
                                WHEN IdeHabilitado = 1  
                                THEN 0
                                ELSE 1
                            END,
                            IdeHabilitado DESC;";

                }
                else
                {
                 // Queries the other schema with the same output aliases. UNION ALL joins two
                 // branches. The first finds time windows through the person's own group
                 // (P.grpNumero), and the second through the group links in LinkGruposPessoas. An
                 // existing PIN therefore yields at least two rows, one per branch, even when a
                 // branch finds no windows. A group reached both ways is repeated because UNION
                 // ALL does not remove duplicates. Both branches must list their columns in the
                 // same order. The outer ordering is the same as in the first query.
                 sql = @"SET NOCOUNT ON;
                            SELECT *
                            FROM
                            (
                                SELECT
                                    I.IDENUMINTERNO AS IdeNumInterno,
                                    I.IDEHABILITADO AS IdeHabilitado,
                                    I.IDEVALIDADE AS IdeValidade,
                                    I.IDECATEGORIA AS IdeCategoria,
                                    P.PIN,
                                    P.PINApresentante,
                                    H.Id AS EquipamentoId,
                                    H.Ip AS EquipamentoIp,
                                    H.Descricao AS EquipamentoDescricao,
                                    LPA.AmbNumero,
                                    H.SecBox AS EquipamentoSecBox,
                                    H.TempoRele,
                                    A.AMBDESCRICAO AS AmbDescricao,
                                    A.AMBANTIDUPLAENTRADA AS AmbAntiDuplaEntrada,
                                    P.pesAntiDuplaEntrada AS PesAntiDuplaEntrada,
                                    P.ambNumero AS PesAmbNumero,
                                    FH.FXHENTINICIAL AS FxhEntInicial,
                                    FH.FXHENTFINAL AS FxhEntFinal,
                                    FH.FXHDOM AS FxhDom,
                                    FH.FXHSEG AS FxhSeg,
                                    FH.FXHTER AS FxhTer,
                                    FH.FXHQUA AS FxhQua,
                                    FH.FXHQUI AS FxhQui,
                                    FH.FXHSEX AS FxhSex,
                                    FH.FXHSAB AS FxhSab,
                                    LPA.BaixaProvisorio AS EquipamentoBaixaProvisorio,
                                    LPA.BaixaVisitante AS EquipamentoBaixaVisitante,
                                    LPA.PassagemAuto AS EquipamentoPassagemAuto
                                FROM PESSOAS P
                                LEFT JOIN IDENTIFICADORES I ON I.PIN = P.PIN
                                LEFT JOIN Hardwareless H ON H.Ip = @IPEQUIPAMENTO
                                LEFT JOIN HardwarelessLinkPortalAmbiente LPA ON LPA.IdHardwareless = H.Id AND LPA.PortalId = @PORTALID
                                LEFT JOIN AMBIENTES A ON LPA.AmbNumero = A.AMBNUMERO
                                LEFT JOIN LinkAmbientesFxhGrupos LG ON P.grpNumero = LG.grpNumero AND LG.ambNumero = LPA.AmbNumero
                                LEFT JOIN FaixaHoraria FH ON LG.fxhNumero = FH.fxhNumero
                                WHERE P.PIN = @PIN
                                UNION ALL
                                SELECT
                                    I.IDENUMINTERNO AS IdeNumInterno,
                                    I.IDEHABILITADO AS IdeHabilitado,
                                    I.IDEVALIDADE AS IdeValidade,
                                    I.IDECATEGORIA AS IdeCategoria,
                                    P.PIN,
                                    P.PINApresentante,
                                    H.Id AS EquipamentoId,
                                    H.Ip AS EquipamentoIp,
                                    H.Descricao AS EquipamentoDescricao,
                                    LPA.AmbNumero,
                                    H.SecBox AS EquipamentoSecBox,
                                    H.TempoRele,
                                    A.AMBDESCRICAO AS AmbDescricao,
                                    A.AMBANTIDUPLAENTRADA AS AmbAntiDuplaEntrada,
                                    P.pesAntiDuplaEntrada AS PesAntiDuplaEntrada,
                                    P.ambNumero AS PesAmbNumero,
                                    FH.FXHENTINICIAL AS FxhEntInicial,
                                    FH.FXHENTFINAL AS FxhEntFinal,
                                    FH.FXHDOM AS FxhDom,
                                    FH.FXHSEG AS FxhSeg,
                                    FH.FXHTER AS FxhTer,
                                    FH.FXHQUA AS FxhQua,
                                    FH.FXHQUI AS FxhQui,
                                    FH.FXHSEX AS FxhSex,
                                    FH.FXHSAB AS FxhSab,
                                    LPA.BaixaProvisorio AS EquipamentoBaixaProvisorio,
                                    LPA.BaixaVisitante AS EquipamentoBaixaVisitante,
                                    LPA.PassagemAuto AS EquipamentoPassagemAuto
                                FROM PESSOAS P
                                LEFT JOIN IDENTIFICADORES I ON I.PIN = P.PIN
                                LEFT JOIN Hardwareless H ON H.Ip = @IPEQUIPAMENTO
                                LEFT JOIN HardwarelessLinkPortalAmbiente LPA ON LPA.IdHardwareless = H.Id AND LPA.PortalId = @PORTALID
                                LEFT JOIN AMBIENTES A ON LPA.AmbNumero = A.AMBNUMERO
                                LEFT JOIN LinkGruposPessoas LGP ON P.PIN = LGP.PIN
                                LEFT JOIN LinkAmbientesFxhGrupos LG ON LGP.grpNumero = LG.grpNumero AND LG.ambNumero = LPA.AmbNumero
                                LEFT JOIN FaixaHoraria FH ON LG.fxhNumero = FH.fxhNumero
                                WHERE P.PIN = @PIN) X
                            ORDER BY
                                CASE 
                                    WHEN IdeHabilitado = 1 
                                    THEN 0
                                    ELSE 1
                                END,
                                IdeHabilitado DESC;";
                }

                // The command is bound to the context's connection and is disposed when the try
                // block ends.
                using var command = connection.CreateCommand();
                command.CommandText = sql;

                // All three values are sent as parameters rather than spliced into the SQL text. A
                // null argument becomes DBNull, and a comparison such as P.PIN = NULL matches
                // nothing, so a null PIN returns no rows.
                AddParameter(command, "@PIN", pin);
                AddParameter(command, "@IPEQUIPAMENTO", ipEquipamento);
                AddParameter(command, "@PORTALID", portalId);

                // Declared inside the try, so the reader is disposed when the try block exits,
                // before the finally block closes the connection.
                using var reader = await command.ExecuteReaderAsync();

                // Ordinals are looked up once by alias instead of on every row. Both queries must
                // keep exactly these aliases. GetOrdinal throws for a missing alias, which the
                // catch turns into an empty result.
                var ideNumInternoOrd = reader.GetOrdinal("IdeNumInterno");
                var ideHabilitadoOrd = reader.GetOrdinal("IdeHabilitado");
                var ideValidadeOrd = reader.GetOrdinal("IdeValidade");
                var ideCategoriaOrd = reader.GetOrdinal("IdeCategoria");
                var pinOrd = reader.GetOrdinal("PIN");
                var pinApresentanteOrd = reader.GetOrdinal("PINApresentante");
                var equipamentoIdOrd = reader.GetOrdinal("EquipamentoId");
                var equipamentoIpOrd = reader.GetOrdinal("EquipamentoIp");
                var equipamentoDescricaoOrd = reader.GetOrdinal("EquipamentoDescricao");
                var ambNumeroOrd = reader.GetOrdinal("AmbNumero");
                var equipamentoSecBoxOrd = reader.GetOrdinal("EquipamentoSecBox");
                var tempoReleOrd = reader.GetOrdinal("TempoRele");
                var ambDescricaoOrd = reader.GetOrdinal("AmbDescricao");
                var ambAntiDuplaEntradaOrd = reader.GetOrdinal("AmbAntiDuplaEntrada");
                var pesAntiDuplaEntradaOrd = reader.GetOrdinal("PesAntiDuplaEntrada");
                var pesAmbNumeroOrd = reader.GetOrdinal("PesAmbNumero");
                var fxhEntInicialOrd = reader.GetOrdinal("FxhEntInicial");
                var fxhEntFinalOrd = reader.GetOrdinal("FxhEntFinal");
                var fxhDomOrd = reader.GetOrdinal("FxhDom");
                var fxhSegOrd = reader.GetOrdinal("FxhSeg");
                var fxhTerOrd = reader.GetOrdinal("FxhTer");
                var fxhQuaOrd = reader.GetOrdinal("FxhQua");
                var fxhQuiOrd = reader.GetOrdinal("FxhQui");
                var fxhSexOrd = reader.GetOrdinal("FxhSex");
                var fxhSabOrd = reader.GetOrdinal("FxhSab");
                var equipamentoBaixaProvisorioOrd = reader.GetOrdinal("EquipamentoBaixaProvisorio");
                var equipamentoBaixaVisitanteOrd = reader.GetOrdinal("EquipamentoBaixaVisitante");
                var equipamentoPassagemAutoOrd = reader.GetOrdinal("EquipamentoPassagemAuto");

                // Each row is mapped independently. A cast failure on any row ends the loop
                // through the catch, leaving only the rows already added.
                while (await reader.ReadAsync())
                {
                    // Each field checks IsDBNull first. GetString and GetInt32 require the column
                    // to already be a string or int, and throw otherwise. Convert.To* accepts any
                    // numeric or bit column, but a value out of range throws, for example 300 into
                    // a byte. Defaults for null differ by field: IdeHabilitado and IdeCategoria
                    // become 0, TempoRele becomes 5, bit flags become false, and the rest stay
                    // null.
                    var item = new DadosValidacaoAcesso
                    {
                        IdeNumInterno = !reader.IsDBNull(ideNumInternoOrd) ? reader.GetString(ideNumInternoOrd) : null,
                        IdeHabilitado = !reader.IsDBNull(ideHabilitadoOrd) ? Convert.ToByte(reader.GetValue(ideHabilitadoOrd)) : (byte)0,
                        IdeValidade = !reader.IsDBNull(ideValidadeOrd) ? reader.GetString(ideValidadeOrd) : null,
                        IdeCategoria = !reader.IsDBNull(ideCategoriaOrd) ? Convert.ToByte(reader.GetValue(ideCategoriaOrd)) : (byte)0,
                        PIN = !reader.IsDBNull(pinOrd) ? reader.GetString(pinOrd) : null,
                        PINApresentante = !reader.IsDBNull(pinApresentanteOrd) ? reader.GetString(pinApresentanteOrd) : null,
                        EquipamentoId = !reader.IsDBNull(equipamentoIdOrd) ? reader.GetInt32(equipamentoIdOrd) : null,
                        EquipamentoIp = !reader.IsDBNull(equipamentoIpOrd) ? reader.GetString(equipamentoIpOrd) : null,
                        EquipamentoDescricao = !reader.IsDBNull(equipamentoDescricaoOrd) ? reader.GetString(equipamentoDescricaoOrd) : null,
                        AmbNumero = !reader.IsDBNull(ambNumeroOrd) ? Convert.ToInt16(reader.GetValue(ambNumeroOrd)) : null,
                        EquipamentoSecBox = !reader.IsDBNull(equipamentoSecBoxOrd) && Convert.ToBoolean(reader.GetValue(equipamentoSecBoxOrd)),
                        TempoRele = !reader.IsDBNull(tempoReleOrd) ? Convert.ToInt32(reader.GetValue(tempoReleOrd)) : 5,
                        AmbDescricao = !reader.IsDBNull(ambDescricaoOrd) ? reader.GetString(ambDescricaoOrd) : null,
                        AmbAntiDuplaEntrada = !reader.IsDBNull(ambAntiDuplaEntradaOrd) ? Convert.ToByte(reader.GetValue(ambAntiDuplaEntradaOrd)) : null,
                        PesAntiDuplaEntrada = !reader.IsDBNull(pesAntiDuplaEntradaOrd) ? Convert.ToByte(reader.GetValue(pesAntiDuplaEntradaOrd)) : null,
                        PesAmbNumero = !reader.IsDBNull(pesAmbNumeroOrd) ? Convert.ToInt16(reader.GetValue(pesAmbNumeroOrd)) : null,
                        FxhEntInicial = !reader.IsDBNull(fxhEntInicialOrd) ? reader.GetString(fxhEntInicialOrd) : null,
                        FxhEntFinal = !reader.IsDBNull(fxhEntFinalOrd) ? reader.GetString(fxhEntFinalOrd) : null,
                        FxhDom = !reader.IsDBNull(fxhDomOrd) ? Convert.ToByte(reader.GetValue(fxhDomOrd)) : null,
                        FxhSeg = !reader.IsDBNull(fxhSegOrd) ? Convert.ToByte(reader.GetValue(fxhSegOrd)) : null,
                        FxhTer = !reader.IsDBNull(fxhTerOrd) ? Convert.ToByte(reader.GetValue(fxhTerOrd)) : null,
                        FxhQua = !reader.IsDBNull(fxhQuaOrd) ? Convert.ToByte(reader.GetValue(fxhQuaOrd)) : null,
                        FxhQui = !reader.IsDBNull(fxhQuiOrd) ? Convert.ToByte(reader.GetValue(fxhQuiOrd)) : null,
                        FxhSex = !reader.IsDBNull(fxhSexOrd) ? Convert.ToByte(reader.GetValue(fxhSexOrd)) : null,
                        FxhSab = !reader.IsDBNull(fxhSabOrd) ? Convert.ToByte(reader.GetValue(fxhSabOrd)) : null,
                        EquipamentoBaixaProvisorio = !reader.IsDBNull(equipamentoBaixaProvisorioOrd) && Convert.ToBoolean(reader.GetValue(equipamentoBaixaProvisorioOrd)),
                        EquipamentoBaixaVisitante = !reader.IsDBNull(equipamentoBaixaVisitanteOrd) && Convert.ToBoolean(reader.GetValue(equipamentoBaixaVisitanteOrd)),
                        EquipamentoPassagemAuto = !reader.IsDBNull(equipamentoPassagemAutoOrd) && Convert.ToBoolean(reader.GetValue(equipamentoPassagemAutoOrd))
                    };

                    // Rows are kept in query order, so list[0] is an enabled identifier whenever
                    // any row has IdeHabilitado = 1.
                    list.Add(item);
                }

                // Logs at debug level only. On success, the identifier shown is the first row's,
                // which the ordering makes the enabled one when one exists.
                if (list.Count == 0)
                    await _logger.LogDebugAsync("VALIDACAO_ACESSO", "ObterDadosValidacaoAcessoAsync", $"Nenhum dado encontrado para PIN: {pin}");
                else
                    await _logger.LogDebugAsync("VALIDACAO_ACESSO", "ObterDadosValidacaoAcessoAsync", $"Identificador: {list[0].IdeNumInterno}, PIN: {pin}, Total registros: {list.Count}");
            }
            catch (Exception ex)
            {
                // The error log includes the first identifier read so far, or null if none.
                // Because the exception is swallowed, the caller cannot tell a failure apart from
                // a PIN with no data, except through this log.
                await _logger.LogErroAsync("VALIDACAO_ACESSO", $"Erro ao obter dados para validação de acesso - Identificador: {(list.Count > 0 ? list[0].IdeNumInterno : null)}, PIN: {pin}", ex);
            }
            finally
            {
                // Runs on success, on error and after the early-open path alike. It skips the
                // close when opening failed and the connection never reached the Open state.
                if (connection.State == ConnectionState.Open)
                    await connection.CloseAsync();
            }

            // May be partial when an exception interrupted reading; the list is never null.
            return list;
        }
        /// <summary>
        /// Builds an untyped parameter, so the provider infers its database type from the runtime
        /// value. Null becomes DBNull.Value because ADO.NET does not accept a null Value as SQL
        /// NULL.
        /// </summary>
        private static void AddParameter(DbCommand command, string name, object? value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }
    }
}
