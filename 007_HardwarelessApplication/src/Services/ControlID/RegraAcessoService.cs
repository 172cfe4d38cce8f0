/*
 * Builds an access rule on the equipment passed in by sending a chain of create requests through
 * IHttpService.CriarObjetoAsync. Each request is an anonymous payload that names a target @object
 * and carries a values array. CriarRegraAcessoAsync is the public entry and runs a fixed order:
 * create the rule, link the user, link the equipment's portals, create a time zone, link it to the
 * rule, then add a time span holding the schedule. Every helper reads the first id of the first
 * response element and logs the outcome. Each one turns a null or empty response, or any
 * exception, into 0, and the entry method passes that 0 on as failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Hardwareless.Domain.Entities;
using Hardwareless.Application.Interfaces;
using Hardwareless.Application.Interfaces.ControlID;
using Hardwareless.Application.Messages.Responses;

namespace Hardwareless.Application.Services.ControlID
{
    public class RegraAcessoService : IRegraAcessoService
    {
        /// <summary>
        /// Sends every create request; the same instance and the "REGRA ACESSO" tag are used for
        /// every object type.
        /// </summary>
        private readonly IHttpService _http;
        private readonly IFileLoggerService _logger;

        public RegraAcessoService(IHttpService http, IFileLoggerService logger)
        {
            _http = http;
            _logger = logger;
        }

        /// <summary>
        /// Cria uma regra de acesso para um usuário específico
        /// </summary>
        /// <param name="userId">ID do usuário</param>
        /// <param name="equipamento">Equipamento com configuração</param>
        /// <param name="regra">Regra de acesso com horários</param>
        /// <returns>ID da regra criada</returns>
        public async Task<long> CriarRegraAcessoAsync(long userId, Domain.Entities.Hardwareless equipamento, CriarPessoaHardwareless regra)
        {
            // Each helper catches its own exceptions, so only errors raised in this method itself
            // land in the catch below, such as a null regra reaching the span step.
            try
            {
                // 1. Criar objeto de regra de acesso
                var regraAcessoPayload = new
                {
                    @object = "access_rules",
                    values = new[] {
                        new
                        {
                            // The user id appears only in the rule's name; the user is actually
                            // attached by the user_access_rules link in step 2.
                            name = $"access rules user {userId}",
                            type = 1,
                            priority = 0
                        }
                    }
                };

                // The response is read as a list of GenericIdResponse; the new rule id is taken
                // from the ids of its first entry.
                var regraAcessoResponse = await _http.CriarObjetoAsync<GenericIdResponse>(regraAcessoPayload, equipamento, "REGRA ACESSO");
                // A null or empty list stops the flow before any link is attempted, so nothing
                // else is created for this user.
                if (regraAcessoResponse == null || regraAcessoResponse.Count == 0)
                {
                    await _logger.LogErroAsync("REGRA ACESSO", $"Falha ao criar regra de acesso para usuário {userId}");
                    return 0;
                }

                // Captura o ID da regra
                long regraAcessoId = regraAcessoResponse.FirstOrDefault()?.ids?.FirstOrDefault() ?? 0;
                // A response without ids gives regraAcessoId 0; it is still logged as created, the
                // branch below is skipped and 0 is returned.
                await _logger.LogAsync("REGRA ACESSO", $"Regra de acesso criada para usuário {userId}, id: {regraAcessoId}");

                // The steps run strictly in order because each uses an id from an earlier one: the
                // links need the rule id and the span needs the time zone id. A failure returns at
                // once, and objects already created on the equipment stay there.
                if (regraAcessoId > 0)
                {
                    // 2. Vincular usuário com regra de acesso
                    if (await VincularUsuarioComRegraAcessoAsync(userId, regraAcessoId, equipamento) == 0)
                        return 0;

                    // 3. Vincular regra de acesso com portal
                    if (await VincularRegraPortalAsync(regraAcessoId, equipamento) == 0)
                        return 0;

                    // 4. Criar time zone
                    var timeZoneId = await CriarTimeZoneParaUsuarioAsync(userId, equipamento);
                    // The rule is tied to a time zone and given a time span only when the time
                    // zone was created. Otherwise 0 is returned as failure.
                    if (timeZoneId > 0)
                    {
                        // This link has to exist before the span is added so the rule can pick up
                        // the time zone's window. If either this call or the span call fails,
                        // 0 is returned as failure.
                        if (await VincularRegraAcessoComTimeZoneAsync(regraAcessoId, timeZoneId, equipamento) == 0)
                            return 0;
                        // The interval strings are passed raw and parsed inside
                        // CriarTimeSpanAsync; a null DiasSemana makes the span cover all seven
                        // days.
                        if (await CriarTimeSpanAsync(timeZoneId, regra.InicioIntervalo, regra.FimIntervalo, equipamento, regra.DiasSemana) == 0)
                            return 0;
                    }
                    else
                    {
                        return 0;
                    }
                }

                // Returns a non-zero id only once the rule exists and the user, doors and
                // schedule were all linked; each failure is logged and yields 0.
                return regraAcessoId;
            }
            catch (Exception ex)
            {
                // Both the message and the exception object are logged, and 0 tells the caller
                // that the rule was not fully set up.
                await _logger.LogErroAsync("REGRA ACESSO", $"Exceção ao criar regra de acesso para usuário {userId}: {ex.Message}", ex);
                return 0;
            }
        }

        /// <summary>
        /// Returns the new time zone id, or 0 on any failure. The caller then returns 0 as failure.
        /// </summary>
        private async Task<long> CriarTimeZoneParaUsuarioAsync(long userId, Domain.Entities.Hardwareless equipamento)
        {
            try
            {
                // The time zone carries only a name; its hours come later from the time span tied
                // to its id.
                var timeZonePayload = new
                {
                    @object = "time_zones",
                    values = new[] {
                        new
                        {
                            name = $"timezone user {userId}"
                        }
                    }
                };

                // Uses the same tag and response type as the rule request, so the id is read the
                // same way.
                var timeZoneResponse = await _http.CriarObjetoAsync<GenericIdResponse>(timeZonePayload, equipamento, "REGRA ACESSO");
                if (timeZoneResponse == null || timeZoneResponse.Count == 0)
                {
                    await _logger.LogErroAsync("REGRA ACESSO", $"Falha ao criar time zone para usuário {userId}");
                    return 0;
                }

                long timeZoneId = timeZoneResponse.FirstOrDefault()?.ids?.FirstOrDefault() ?? 0;
                // Unlike most helpers, an empty ids list is caught and logged here as an error.
                // The caller therefore never takes a zero time zone id as success.
                if (timeZoneId == 0)
                {
                    await _logger.LogErroAsync("REGRA ACESSO", $"Time zone criado com id 0 para usuário {userId}");
                    return 0;
                }
                await _logger.LogAsync("REGRA ACESSO", $"Time zone criado para usuário {userId}, id: {timeZoneId}");

                return timeZoneId;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("REGRA ACESSO", $"Exceção ao criar time zone para usuário {userId}: {ex.Message}", ex);
                return 0;
            }
        }

        /// <summary>
        /// Returns the id of the link, or 0 on failure, which makes the caller return 0.
        /// </summary>
        private async Task<long> VincularRegraAcessoComTimeZoneAsync(long regraAcessoId, long timeZoneId, Domain.Entities.Hardwareless equipamento)
        {
            try
            {
                // Joins the two ids in access_rule_time_zones; neither is checked here, and the
                // caller passes only a time zone id above 0.
                var regraTimeZonePayload = new
                {
                    @object = "access_rule_time_zones",
                    values = new[] {
                        new
                        {
                            access_rule_id = regraAcessoId,
                            time_zone_id = timeZoneId
                        }
                    }
                };

                var regraTimeZoneResponse = await _http.CriarObjetoAsync<GenericIdResponse>(regraTimeZonePayload, equipamento, "REGRA ACESSO");
                if (regraTimeZoneResponse == null || regraTimeZoneResponse.Count == 0)
                {
                    await _logger.LogErroAsync("REGRA ACESSO", $"Falha ao vincular regra de acesso {regraAcessoId} com time zone {timeZoneId}");
                    return 0;
                }

                // With no ids in the response, 0 is returned and the caller treats the link as
                // failed, even though a response came back.
                long relacaoId = regraTimeZoneResponse.FirstOrDefault()?.ids?.FirstOrDefault() ?? 0;
                await _logger.LogAsync("REGRA ACESSO", $"Regra de acesso {regraAcessoId} vinculada ao time zone {timeZoneId}, id: {relacaoId}");

                return relacaoId;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("REGRA ACESSO", $"Exceção ao vincular regra de acesso {regraAcessoId} com time zone {timeZoneId}: {ex.Message}", ex);
                return 0;
            }
        }

        /// <summary>
        /// Builds one time_spans entry for the time zone from two time strings and an optional day
        /// list, and returns the new span id or 0. Each time string is read from its first four
        /// characters, two for hours and then two for minutes. A shorter or non-numeric string
        /// throws, and the catch turns that into 0.
        /// </summary>
        private async Task<long> CriarTimeSpanAsync(long timeZoneId, string InicioIntervalo, string FimIntervalo, Domain.Entities.Hardwareless equipamento, List<bool> diasSemana = null)
        {
            try
            {
                // The value is in seconds since midnight: "0830" gives 8 * 3600 + 30 * 60 = 30600,
                // and "1800" gives 64800.
                var inicioMinutos = (int.Parse(InicioIntervalo.Substring(0, 2)) * 3600) + (int.Parse(InicioIntervalo.Substring(2, 2)) * 60);
                var fimMinutos = (int.Parse(FimIntervalo.Substring(0, 2)) * 3600) + (int.Parse(FimIntervalo.Substring(2, 2)) * 60);

                int sun, mon, tue, wed, thu, fri, sat;
                // Início da semana é domingo
                if (diasSemana != null && diasSemana.Count > 0)
                {
                    // Index 0 is Sunday through index 6 Saturday, so a non-empty list needs seven
                    // entries; a shorter one throws and the catch returns 0. For example [false,
                    // true, true, true, true, true, false] enables Monday to Friday only.
                    sun = diasSemana[0] ? 1 : 0; // Domingo
                    mon = diasSemana[1] ? 1 : 0; // Segunda-feira
                    tue = diasSemana[2] ? 1 : 0; // Terça-feira
                    wed = diasSemana[3] ? 1 : 0; // Quarta-feira
                    thu = diasSemana[4] ? 1 : 0; // Quinta-feira
                    fri = diasSemana[5] ? 1 : 0; // Sexta-feira
                    sat = diasSemana[6] ? 1 : 0; // Sábado
                }
                else
                {
                    // padrão: todos os dias
                    sun = 1; // Domingo
                    mon = 1; // Segunda-feira
                    tue = 1; // Terça-feira
                    wed = 1; // Quarta-feira
                    thu = 1; // Quinta-feira
                    fri = 1; // Sexta-feira
                    sat = 1; // Sábado
                }

                // The three holiday flags are sent as 0 in every case; only the seven weekday
                // flags and the two times vary.
                var timeSpanPayload = new
                {
                    @object = "time_spans",
                    values = new[] {
                        new
                        {
                            time_zone_id = timeZoneId,
                            start = inicioMinutos,
                            end = fimMinutos,
                            sun = sun,
                            mon = mon,
                            tue = tue,
                            wed = wed,
                            thu = thu,
                            fri = fri,
                            sat = sat,
                            hol1 = 0,
                            hol2 = 0,
                            hol3 = 0
                        }
                    }
                };

                // A rejected span still leaves the time zone and its rule link created, since
                // those requests were sent earlier.
                var timeSpanResponse = await _http.CriarObjetoAsync<GenericIdResponse>(timeSpanPayload, equipamento, "REGRA ACESSO");
                if (timeSpanResponse == null || timeSpanResponse.Count == 0)
                {
                    await _logger.LogErroAsync("REGRA ACESSO", $"Falha ao criar time span para time zone {timeZoneId}");
                    return 0;
                }

                // An empty ids list returns 0, which makes the entry method return 0.
                long timeSpanId = timeSpanResponse.FirstOrDefault()?.ids?.FirstOrDefault() ?? 0;
                await _logger.LogAsync("REGRA ACESSO", $"Time span criado para time zone {timeZoneId}, id: {timeSpanId}");

                return timeSpanId;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("REGRA ACESSO", $"Exceção ao criar time span para time zone {timeZoneId}: {ex.Message}", ex);
                return 0;
            }
        }

        /// <summary>
        /// Vincula um usuário a uma regra de acesso
        /// </summary>
        /// <param name="userId">ID do usuário</param>
        /// <param name="regraAcessoId">ID da regra de acesso</param>
        /// <param name="equipamento">Equipamento com configuração</param>
        /// <returns>ID da relação criada</returns>
        private async Task<long> VincularUsuarioComRegraAcessoAsync(long userId, long regraAcessoId, Domain.Entities.Hardwareless equipamento)
        {
            try
            {
                // Step 2 of the entry flow: one row joins the user id to the new rule id.
                var vinculoPayload = new
                {
                    @object = "user_access_rules",
                    values = new[] {
                        new
                        {
                            user_id = userId,
                            access_rule_id = regraAcessoId
                        }
                    }
                };

                var vinculoResponse = await _http.CriarObjetoAsync<GenericIdResponse>(vinculoPayload, equipamento, "REGRA ACESSO");
                // Any() here has the same effect as the Count checks in the other helpers.
                if (vinculoResponse == null || !vinculoResponse.Any())
                {
                    await _logger.LogErroAsync("REGRA ACESSO", $"Falha ao vincular usuário {userId} com regra de acesso {regraAcessoId}");
                    return 0;
                }

                // Returns 0 when the response holds no ids, which stops the entry flow before the
                // portals are linked.
                long relacaoId = vinculoResponse.FirstOrDefault()?.ids?.FirstOrDefault() ?? 0;
                await _logger.LogAsync("REGRA ACESSO", $"Usuário {userId} vinculado à regra de acesso {regraAcessoId}, id: {relacaoId}");

                return relacaoId;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("REGRA ACESSO", $"Exceção ao vincular usuário {userId} com regra de acesso {regraAcessoId}: {ex.Message}", ex);
                return 0;
            }
        }

        /// <summary>
        /// Vincula uma regra de acesso ao portal
        /// </summary>
        /// <param name="regraAcessoId">ID da regra de acesso</param>
        /// <param name="equipamento">Equipamento com configuração</param>
        /// <returns>ID da relação criada</returns>
        private async Task<long> VincularRegraPortalAsync(long regraAcessoId, Domain.Entities.Hardwareless equipamento)
        {
            try
            {
                // Removes duplicate PortalId values, keeping the first portal of each, and writes
                // the shorter list back to the caller's equipamento. Later use of that object
                // therefore sees the reduced list; for example, portals 3, 3 and 5 become 3 and 5.
                // A null Portais throws and yields 0.
                equipamento.Portais = equipamento.Portais.GroupBy(a => a.PortalId).Select(p => p.First()).ToList();
                // One link per distinct portal goes into a single request; an empty Portais list
                // sends an empty values array.
                var portalAcessvel = equipamento.Portais.Select(p => new
                {
                    portal_id = p.PortalId,
                    access_rule_id = regraAcessoId
                }).ToArray();

                var regraPortalPayload = new
                {
                    @object = "portal_access_rules",
                    values = portalAcessvel
                };

                var regraPortalResponse = await _http.CriarObjetoAsync<GenericIdResponse>(regraPortalPayload, equipamento, "REGRA ACESSO");
                if (regraPortalResponse == null || regraPortalResponse.Count == 0)
                {
                    await _logger.LogErroAsync("REGRA ACESSO", $"Falha ao vincular regra de acesso {regraAcessoId} com portal");
                    return 0;
                }

                // Only the first returned id is used, even when several portals were linked; 0
                // here makes the entry method stop.
                long relacaoId = regraPortalResponse.FirstOrDefault()?.ids?.FirstOrDefault() ?? 0;
                await _logger.LogAsync("REGRA ACESSO", $"Regra de acesso {regraAcessoId} vinculada ao portal, id: {relacaoId}");

                return relacaoId;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("REGRA ACESSO", $"Exceção ao vincular regra de acesso {regraAcessoId} com portal: {ex.Message}", ex);
                return 0;
            }
        }

        /// <summary>
        /// Cria um grupo/departamento para o usuário
        /// </summary>
        /// <param name="userId">ID do usuário</param>
        /// <returns>ID do grupo/departamento criado</returns>
        private async Task<long> CriarGrupoAsync(long userId, Domain.Entities.Hardwareless equipamento)
        {
            try
            {
                // Creates a group named after the user id and returns its id, or 0 when the
                // request fails, throws or returns no ids.
                var grupoPayload = new
                {
                    @object = "groups",
                    values = new[] {
                        new
                        {
                            name = $"group user {userId}"
                        }
                    }
                };

                // Follows the same response check and first-id extraction as the rule and time
                // zone requests.
                var grupoResponse = await _http.CriarObjetoAsync<GenericIdResponse>(grupoPayload, equipamento, "REGRA ACESSO");
                if (grupoResponse == null || grupoResponse.Count == 0)
                {
                    await _logger.LogErroAsync("REGRA ACESSO", $"Falha ao criar grupo/departamento para usuário {userId}");
                    return 0;
                }

                long grupoId = grupoResponse.FirstOrDefault()?.ids?.FirstOrDefault() ?? 0;
                await _logger.LogAsync("REGRA ACESSO", $"Grupo/departamento criado para usuário {userId}, id: {grupoId}");

                return grupoId;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("REGRA ACESSO", $"Exceção ao criar grupo/departamento para usuário {userId}: {ex.Message}", ex);
                return 0;
            }
        }

        /// <summary>
        /// Vincula uma regra de acesso ao grupo/departamento
        /// </summary>
        /// <param name="regraAcessoId">ID da regra de acesso</param>
        /// <param name="grupoId">ID do grupo/departamento</param>
        /// <returns>ID da relação criada</returns>
        private async Task<long> VincularRegraGrupoAsync(long regraAcessoId, long grupoId, Domain.Entities.Hardwareless equipamento)
        {
            try
            {
                // Joins a group id to a rule id in group_access_rules; neither id is checked
                // before the request is sent.
                var regraGrupoPayload = new
                {
                    @object = "group_access_rules",
                    values = new[] {
                        new
                        {
                            group_id = grupoId,
                            access_rule_id = regraAcessoId
                        }
                    }
                };

                var regraGrupoResponse = await _http.CriarObjetoAsync<GenericIdResponse>(regraGrupoPayload, equipamento, "REGRA ACESSO");
                if (regraGrupoResponse == null || regraGrupoResponse.Count == 0)
                {
                    await _logger.LogErroAsync("REGRA ACESSO", $"Falha ao vincular regra de acesso {regraAcessoId} com grupo {grupoId}");
                    return 0;
                }

                // Only the first id of the first response entry is returned; an entry with no ids
                // gives 0.
                long relacaoId = regraGrupoResponse.FirstOrDefault()?.ids?.FirstOrDefault() ?? 0;
                await _logger.LogAsync("REGRA ACESSO", $"Regra de acesso {regraAcessoId} vinculada ao grupo {grupoId}, id: {relacaoId}");

                return relacaoId;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("REGRA ACESSO", $"Exceção ao vincular regra de acesso {regraAcessoId} com grupo {grupoId}: {ex.Message}", ex);
                return 0;
            }
        }

        /// <summary>
        /// Vincula um usuário a um grupo/departamento
        /// </summary>
        /// <param name="userId">ID do usuário</param>
        /// <param name="grupoId">ID do grupo/departamento</param>
        /// <returns>ID da relação criada</returns>
        private async Task<long> VincularUsuarioGrupoAsync(long userId, long grupoId, Domain.Entities.Hardwareless equipamento)
        {
            try
            {
                // Only this payload lists fields next to values, naming the columns user_id and
                // group_id in the same order as the value properties.
                var usuarioGrupoPayload = new
                {
                    @object = "user_groups",
                    fields = new[] { "user_id", "group_id" },
                    values = new[] {
                        new
                        {
                            user_id = userId,
                            group_id = grupoId
                        }
                    }
                };

                // Returns the first link id, or 0 when the response is null, empty or without ids,
                // or when the request throws.
                var usuarioGrupoResponse = await _http.CriarObjetoAsync<GenericIdResponse>(usuarioGrupoPayload, equipamento, "REGRA ACESSO");
                if (usuarioGrupoResponse == null || usuarioGrupoResponse.Count == 0)
                {
                    await _logger.LogErroAsync("REGRA ACESSO", $"Falha ao vincular usuário {userId} com grupo {grupoId}");
                    return 0;
                }

                long relacaoId = usuarioGrupoResponse.FirstOrDefault()?.ids?.FirstOrDefault() ?? 0;
                await _logger.LogAsync("REGRA ACESSO", $"Usuário {userId} vinculado ao grupo {grupoId}, id: {relacaoId}");

                return relacaoId;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("REGRA ACESSO", $"Exceção ao vincular usuário {userId} com grupo {grupoId}: {ex.Message}", ex);
                return 0;
            }
        }
    }
}
