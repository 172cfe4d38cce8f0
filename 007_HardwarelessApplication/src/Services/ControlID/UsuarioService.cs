/*
 * Creates, looks up and deletes one person's user record on access terminals through an HTTP
 * service, and bulk-loads or wipes the users of a single terminal. Creation has two entry points:
 * one PIN sent to many terminals at once, bounded by a semaphore and a licence limit, or every
 * eligible person sent to one terminal in sequence with an abort after repeated failures. Both
 * build on ProcessarPessoaNoEquipamentoAsync, which creates the user and then adds photo, access
 * rules, card and QR code in turn. Every step's outcome is appended to a per-terminal message, so
 * later steps run even when earlier optional ones fail.
 */
using Hardwareless.Application.Interfaces;
using Hardwareless.Application.Interfaces.ControlID;
using Hardwareless.Application.Messages.Responses;
using Hardwareless.Domain.CustomData;
using Hardwareless.Domain.Entities;
using Hardwareless.Domain.Interfaces;
using Hardwareless.Infra.Settings;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using System.Collections.Concurrent;

namespace Hardwareless.Application.Services.ControlID
{
    public class UsuarioService(
        IHttpService http,
        IHardwarelessRepository equipamentoRepo,
        IRegraAcessoService regraAcessoService,
        IPessoaRepository pessoaRepo,
        IServiceScopeFactory scopeFactory,
        IOptions<ControlIdApiSettings> settings,
        IFileLoggerService logger,
        ILicencaService licencaService
        ): IUsuarioService
    {
        private readonly IHttpService _http = http;
        private readonly IHardwarelessRepository _equipamentoRepo = equipamentoRepo;
        private readonly IPessoaRepository _pessoaRepo = pessoaRepo;
        private readonly IRegraAcessoService _regraAcessoService = regraAcessoService;
        private readonly ControlIdApiSettings _settings = settings.Value;
        private readonly IFileLoggerService _logger = logger;
        private readonly ILicencaService _licencaService = licencaService;

        /// <summary>
        /// Sends one person to every terminal linked to the PIN and returns one result per terminal
        /// handled. Per-terminal failures become error results, and a failure before the fan-out
        /// becomes a single general error result.
        /// </summary>
        public async Task<List<CriarUsuarioDetalhadoResponse>> CriarUsuarioAsync(string pin)
        {
            var resultados = new ConcurrentBag<CriarUsuarioDetalhadoResponse>();
            // The setting is the semaphore's starting count and caps how many terminals are
            // contacted at once. It must be positive, because at zero every task would wait
            // forever.
            var maxParalelo = _settings.MaxEnvioSimutaneoHardwares;
            var semaphore = new SemaphoreSlim(maxParalelo);

            try
            {
                var equipamentos = await _equipamentoRepo.GetPorPinComAcessoAmbienteAsync(pin);
                // With no terminals the bag is still empty, so an empty list comes back without
                // loading the person.
                if (equipamentos == null || equipamentos.Count == 0)
                {
                    return [.. resultados];
                }

                var limiteEquipamentos = await _licencaService.ObterQuantidadeEquipamentosPermitidosAsync();
                
                // Duplicate terminal rows are collapsed by Id, keeping the first, before the
                // licence cap is applied. For example, ids [5, 5, 7, 9] with a limit of 2 become
                // [5, 7, 9] and then [5, 7].
                equipamentos = equipamentos
                                .GroupBy(e => e.Id)
                                .Select(g => g.First())
                                .ToList();
                
                equipamentos = equipamentos.Take(limiteEquipamentos).ToList();

                var pessoa = await _pessoaRepo.GetPessoaParaCriarAtualizarAsync(pin);
                // Both checks throw inside the outer try, so the caller gets one "Erro geral"
                // result with no terminal id rather than an exception. A card number of "0" counts
                // as having no card.
                if (pessoa == null) throw new InvalidOperationException($"Pessoa não encontrada para PIN {pin}");
                if(string.IsNullOrEmpty(pessoa.CartaoNumero) || pessoa.CartaoNumero == "0") throw new InvalidOperationException($"Cartão não encontrado para PIN {pin}");


                // Schedules and portals are loaded once for all the chosen terminals and split per
                // terminal in memory. This avoids one query per device. A schedule row without a
                // terminal id (IdEquipamento 0, the T-Connect layout) holds for every terminal asked for.
                var listaHorariosEquipamentosComAcesso = await _pessoaRepo.GetHorariosUsuarioParaEnviarHardwarelessAsync(pessoa.PIN, [.. equipamentos.Select(e => e.Id)]);
                var listaPortaisEquipamentosComAcesso = await _pessoaRepo.GetPortaisDosEquipamentosPorPessoaAsync(pessoa.PIN, [.. equipamentos.Select(e => e.Id)]);


                // Each terminal runs as its own task, and results go into the ConcurrentBag
                // because tasks add to it concurrently. The returned list's order therefore does
                // not follow the terminal order.
                await Task.WhenAll(
                    equipamentos.Select(async equipamento =>
                    {
                        await semaphore.WaitAsync();

                        var horarios = listaHorariosEquipamentosComAcesso.Where(h => h.IdEquipamento == 0 || h.IdEquipamento == equipamento.Id).ToList();
                        var portais = listaPortaisEquipamentosComAcesso.Where(p => p.IdHardwareless == equipamento.Id).ToList();

                        try
                        {
                            // After de-duplication each terminal is a distinct entity, so setting
                            // Portais here does not leak between parallel tasks. It is set before
                            // the entity is handed to processing.
                            equipamento.Portais = portais;
                            var resultado = await ProcessarPessoaNoEquipamentoAsync(pessoa, horarios, equipamento);

                            try
                            {
                                // The clock sync runs only after processing returned normally, and
                                // its failure only appends a warning, so the user result is still
                                // reported.
                                await _http.AtualizarDataHoraAsync(equipamento);
                            }
                            catch (Exception ex)
                            {
                                resultado.Mensagem += $"Aviso data/hora: {ex.Message}; ";
                            }

                            resultados.Add(resultado);
                        }
                        catch (Exception ex)
                        {
                            // This error result names the terminal but carries no user id or PIN.
                            resultados.Add(new CriarUsuarioDetalhadoResponse
                            {
                                HardwarelessId = equipamento.Id,
                                HardwarelessIp = equipamento.Ip,
                                Mensagem = $"Erro no equipamento: {ex.Message}"
                            });
                        }
                        finally
                        {
                            // Released in finally so a failing terminal never keeps a slot from
                            // the others.
                            semaphore.Release();
                        }
                    })
                );

                return [.. resultados];
            }
            catch (Exception ex)
            {
                // Reached for repository failures or a missing person or card.
                return
                [
                    new CriarUsuarioDetalhadoResponse
                    {
                        Mensagem = $"Erro geral: {ex.Message}"
                    }
                ];
            }
        }

        /// <summary>
        /// Sends every eligible person to one terminal, one after another, and returns one result
        /// per PIN handled. It stops early after three consecutive creation failures, and PINs left
        /// after the stop get no result.
        /// </summary>
        public async Task<List<CriarUsuarioDetalhadoResponse>> CriarTodosUsuariosAsync(int equipamentoId)
        {

            var resultados = new List<CriarUsuarioDetalhadoResponse>();

            var equipamento = await _equipamentoRepo.GetByIdAsync(equipamentoId)
                ?? throw new Exception($"Hardwareless com ID {equipamentoId} não encontrado.");

            // A missing or disabled terminal throws to the caller; these exceptions are not turned
            // into results.
            if (!equipamento.Habilitado) throw new Exception($"Hardwareless com ID {equipamentoId} está desabilitado.");

            // The rows can hold several entries per PIN; each PIN's rows later serve as that
            // person's schedules.
            var dadosBrutos = await _pessoaRepo.GetUsuariosComFotoECartaoParaAtualizarHardwarelessAsync(equipamento);

            if (dadosBrutos.Count == 0)
            {
                return resultados;
            }

            // Portals for all distinct PINs are fetched in one query and filtered per person
            // inside the loop.
            var listaPortaisPessoasComAcesso = await _pessoaRepo.GetPortaisDasPessoasPorEquipamentoAsync([.. dadosBrutos.Select(d => d.PIN).Distinct()], equipamentoId);

            var pinsUnicos = dadosBrutos.GroupBy(p => p.PIN).ToList();

            // Counts creation failures in a row; any success resets it to zero.
            int falhasConsecutivas = 0;

            foreach (var grupo in pinsUnicos)
            {
                // Checked at the top of the loop, so the third consecutive failure is still added
                // to the results before the loop stops.
                if (falhasConsecutivas >= 3)
                {
                    break;
                }

                var pessoaBase = grupo.First();
                // The shared terminal entity's Portais is replaced for each person. Because the
                // loop is sequential, each call sees only that person's portals.
                equipamento.Portais = [.. listaPortaisPessoasComAcesso
                    .Where(p => p.PIN == pessoaBase.PIN)
                    .Select(p => new Portal { IdHardwareless = p.IdHardwareless, PortalId = p.PortalId, PIN = p.PIN })];

                // A person without a card gets a result but neither raises nor resets the failure
                // counter.
                if (string.IsNullOrEmpty(pessoaBase.CartaoNumero) || pessoaBase.CartaoNumero == "0")
                {
                    resultados.Add(new CriarUsuarioDetalhadoResponse
                    {
                        HardwarelessId = equipamento.Id,
                        HardwarelessIp = equipamento.Ip,
                        Mensagem = "Usuário sem cartão."
                    });
                    continue;
                }

                CriarUsuarioDetalhadoResponse result;

                try
                {
                    // The whole group of rows is passed as schedules, and the group's first row
                    // supplies the person data.
                    result = await ProcessarPessoaNoEquipamentoAsync(pessoaBase, grupo, equipamento);
                }
                catch (Exception ex)
                {
                    result = new CriarUsuarioDetalhadoResponse
                    {
                        HardwarelessId = equipamento.Id,
                        HardwarelessIp = equipamento.Ip,
                        Mensagem = $"Erro geral no PIN {pessoaBase.PIN}: {ex.Message}"
                    };
                }

                // Any result without a positive user id counts as a failure. For example, outcomes
                // fail, fail, ok, fail, fail, fail give counts 1, 2, 0, 1, 2, 3; the last one logs
                // the abort and the next iteration breaks.
                if (result.UsuarioId <= 0)
                {
                    falhasConsecutivas++;

                    if (falhasConsecutivas >= 3)
                    {
                        await _logger.LogErroAsync("USUARIO", $"Equipamento {equipamento.Ip} atingiu {falhasConsecutivas} falhas consecutivas. Abortando envio em lote.");
                    }
                }
                else
                {
                    falhasConsecutivas = 0;
                }

                resultados.Add(result);
            }

            try
            {
                // The clock is synced once after the batch, even after an abort, and its failure
                // is only logged.
                await _http.AtualizarDataHoraAsync(equipamento);
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("USUARIO", $"Aviso data/hora: {ex.Message}", ex);
            }
            return resultados;
        }

        /// <summary>
        /// Creates the user on one terminal, then on success adds photo, access rules, card and QR
        /// code. Each later step appends to Mensagem instead of aborting. Exceptions outside those
        /// guarded steps, such as a Base64 decode error or a failure of the create call, reach the
        /// caller.
        /// </summary>
        private async Task<CriarUsuarioDetalhadoResponse> ProcessarPessoaNoEquipamentoAsync(
                CriarPessoaHardwareless pessoa,
                IEnumerable<CriarPessoaHardwareless> horarios,
                Hardwareless.Domain.Entities.Hardwareless equipamento)
        {
            var resultado = new CriarUsuarioDetalhadoResponse
            {
                HardwarelessId = equipamento.Id,
                HardwarelessIp = equipamento.Ip
            };

            // The user is valid from today's midnight to the card's expiry, each shifted back
            // three hours, as Unix seconds. Registration carries the PIN, which is how the lookups
            // and deletes in this class find the user again.
            var obj = new
            {
                @object = "users",
                values = new[]
                {
                    new {name = pessoa.Nome, registration = pessoa.PIN, begin_time=  new DateTimeOffset(DateTime.Today.AddHours(-3)).ToUnixTimeSeconds(),
                        end_time = new DateTimeOffset(pessoa.CartaoValidade.AddHours(-3)).ToUnixTimeSeconds()}
                }
            };

            var response = await _http.CriarObjetoAsync<CriarUsuarioResponse>(obj, equipamento, "USUARIO");

            // A null reply, an empty list or no ids all collapse to 0, which is treated as
            // failure.
            var userId = response?.FirstOrDefault()?.ids?.FirstOrDefault() ?? 0;

            // On failure, nothing after creation is attempted and the result has no UsuarioId or
            // PIN.
            if (userId <= 0)
            {
                resultado.Mensagem = "Erro ao criar usuário.";
                return resultado;
            }

            resultado.UsuarioId = userId;
            resultado.PIN = pessoa.PIN;
            resultado.Mensagem = $"Usuário criado (ID: {userId}); ";

            await _logger.LogAsync("USUARIO", $"Usuario de PIN {pessoa.PIN} criado com sucesso no equipamento {equipamento.Ip}", equipamento.Ip);

            // The photo is handled only when the terminal supports faces and the person has one;
            // an invalid Base64 string throws here.
            if (equipamento.Face && !string.IsNullOrEmpty(pessoa.FotoBase64))
            {
                var fotoBytes = Convert.FromBase64String(pessoa.FotoBase64);
                // Quality is checked with id 0 before upload, and the upload happens only when the
                // reply contains the exact success text.
                var qualidade = await _http.VerificarQualidadeFotoUsuarioAsync(0, fotoBytes, equipamento);

                if (!qualidade.Contains("Foto validada com sucesso"))
                {
                    resultado.ErroFoto = qualidade;
                    resultado.Mensagem += $"Falha foto: {qualidade}; ";
                }
                else
                {
                    var fotoResp = await _http.EnviarFotoUsuarioAsync(userId, fotoBytes, equipamento);
                    if (!fotoResp.Success)
                    {
                        resultado.ErroFoto = fotoResp.Message;
                        resultado.Mensagem += $"Falha foto: {fotoResp.Message}; ";
                    }
                    else
                    {
                        resultado.Mensagem += "Foto ok; ";
                    }
                }

                fotoBytes = null;
            }

            try
            {
                var listAccessRules = horarios.ToList();
                // A person with no schedule rows gets one rule covering 0000 to 2359 on all seven
                // weekdays.
                if (listAccessRules == null || listAccessRules.Count == 0)
                {
                    listAccessRules.Add(new CriarPessoaHardwareless
                    {
                        PIN = pessoa.PIN,
                        Nome = pessoa.Nome,
                        CartaoNumero = pessoa.CartaoNumero,
                        CartaoValidade = pessoa.CartaoValidade,
                        FotoBase64 = pessoa.FotoBase64,
                        InicioIntervalo = "0000",
                        FimIntervalo = "2359",
                        DiasSemana =
                        [
                            true,
                            true,
                            true,
                            true,
                            true,
                            true,
                            true
                        ]
                    });
                }

                // Each rule appends its own outcome. An exception stops the remaining rules and
                // appends a single warning.
                foreach (var rules in listAccessRules)
                {
                    resultado.Mensagem += await _regraAcessoService.CriarRegraAcessoAsync(userId, equipamento, rules) > 0 ? "Regra ok; " : "Falha regra; ";
                }

            }
            catch (Exception ex)
            {
                resultado.Mensagem += $"Aviso regra: {ex.Message}; ";
            }

            // Card and QR code are sent only for a positive numeric card number, so a non-numeric
            // card skips both silently.
            if (long.TryParse(pessoa.CartaoNumero, out var cartaoNumeroLong) && cartaoNumeroLong > 0)
            {
                try
                {
                    await _http.EnviarCartaoUsuarioAsync(userId, cartaoNumeroLong, equipamento);
                    resultado.Mensagem += "Cartão ok; ";
                }
                catch (Exception ex)
                {
                    resultado.Mensagem += $"Aviso cartão: {ex.Message}; ";
                }

                // The QR code reuses the card number.
                if (equipamento.QrCode)
                {
                    try
                    {
                        await _http.EnviarQrCodeUsuarioAsync(userId, cartaoNumeroLong, equipamento);
                        resultado.Mensagem += "Qr-code ok; ";
                    }
                    catch (Exception ex)
                    {
                        resultado.Mensagem += $"Aviso Qr-code: {ex.Message}; ";
                    }
                }
            }
            return resultado;
        }

        /// <summary>
        /// Reports, for every enabled terminal, whether it answered and whether a user with this
        /// PIN is registered there.
        /// </summary>
        public async Task<List<BuscarUsuarioPorPinResponse>> BuscarUsuarioPorPinAsync(string pin)
        {
            var equipamentos = await _equipamentoRepo.GetAllHabilitadosAsync();
            if (equipamentos == null || equipamentos.Count == 0)
            {
                return [];
            }


            var obj = new
            {
                @object = "users",
                fields = new[] { "id", "name", "registration", "image_timestamp" },
                where = new { users = new { registration = pin } }
            };

            List<BuscarUsuariosResponse?> responses;
            try
            {
                // The query is not sent to any particular terminal, and reply i is read as
                // belonging to enabled terminal i. This relies on the HTTP service returning one
                // entry per enabled terminal in that same order.
                responses = await _http.BuscarObjetoAsync<BuscarUsuariosResponse>(obj) ?? null!;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("USUARIOS", "Falha ao buscar usuário por PIN: " + ex.Message, ex);
                // On failure every entry is null, so every terminal is reported offline.
                responses = equipamentos.Select(_ => (BuscarUsuariosResponse)null!).ToList();
            }

            var resultados = new List<BuscarUsuarioPorPinResponse>();
            for (int i = 0; i < equipamentos.Count; i++)
            {
                var equipamento = equipamentos[i];
                var response = responses[i];

                var usuario = response?.users?.FirstOrDefault(u => u.registration == pin);

                // A terminal counts as online when it sent a user list, even an empty one, so "not
                // registered" is distinguished from "offline".
                var online = response != null && response.users != null;
                var cadastrado = usuario != null;

                var itemResponse = new BuscarUsuarioPorPinResponse
                {
                    HardwarelessId = equipamento.Id,
                    HardwarelessDescricao = equipamento.Descricao,
                    HardwarelessIp = equipamento.Ip,
                    Online = online,
                    Cadastrado = cadastrado
                };

                if (cadastrado && usuario != null)
                {
                    itemResponse.UsuarioId = usuario.id;
                    itemResponse.UsuarioNome = usuario.name;
                    itemResponse.TemFoto = usuario.image_timestamp > 0;
                    itemResponse.Mensagem = $"Usuário encontrado (ID: {usuario.id})";
                }
                else if (online)
                {
                    itemResponse.Mensagem = "Usuário não cadastrado neste equipamento";
                }
                else
                {
                    itemResponse.Mensagem = "Hardwareless offline";
                }

                resultados.Add(itemResponse);
            }
            return resultados;
        }

        /// <summary>
        /// Removes every user registered with the PIN from each enabled terminal and returns one
        /// result per terminal. Terminals without the user are reported as not found.
        /// </summary>
        public async Task<List<DeletarUsuarioDetalhadoResponse>> DeletarUsuarioAsync(string pin)
        {
            var equipamentos = await _equipamentoRepo.GetAllHabilitadosAsync();

            if (equipamentos == null || equipamentos.Count == 0)
            {
                return [];
            }

            var obj = new
            {
                @object = "users",
                fields = new[] { "id", "name", "registration" },
                where = new { users = new { registration = pin } }
            };

            List<BuscarUsuariosResponse?> responses;
            try
            {

                responses = await _http.BuscarObjetoAsync<BuscarUsuariosResponse>(obj) ?? null!;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("USUARIOS", "Falha ao buscar usuário para deletar: " + ex.Message, ex);
                // On failure each entry is empty, so every terminal is reported as not having the
                // user and nothing is deleted.
                responses = [.. equipamentos.Select(_ => new BuscarUsuariosResponse())];
            }

            var resultados = new List<DeletarUsuarioDetalhadoResponse>();

            for (int i = 0; i < equipamentos.Count; i++)
            {
                var equipamento = equipamentos[i];
                var response = responses[i];
                var responseUsuarios = response?.users?.Any(u => u.registration == pin) ?? false;

                if (!responseUsuarios)
                {
                    // HardwarelessIndex is 1-based and is used later to find the terminal again in
                    // equipamentos.
                    resultados.Add(new DeletarUsuarioDetalhadoResponse
                    {
                        HardwarelessIndex = i + 1,
                        HardwarelessIp = equipamento.Ip,
                        Deletado = false,
                        UsuarioNaoEncontrado = true,
                        UsuariosIds = [],
                        Mensagem = $"Usuário com PIN '{pin}' não encontrado neste equipamento"
                    });
                }
                else
                {

                    // A terminal can hold several users with the same registration, so all their
                    // ids are collected.
                    var usuariosIds = responses[i].users
                        .Where(u => u.registration == pin)
                        .Select(u => u.id)
                        .ToList();
                    resultados.Add(new DeletarUsuarioDetalhadoResponse
                    {
                        HardwarelessIndex = i + 1,
                        HardwarelessIp = equipamento.Ip,
                        Deletado = false,
                        UsuarioNaoEncontrado = false,
                        UsuariosIds = usuariosIds,
                        Mensagem = "Será deletado"
                    });

                }
            }

            // Deletion is a second pass over the terminals that had matches, and deletes run one
            // at a time.
            var deletarTask = resultados
                .Where(r => !r.UsuarioNaoEncontrado)
                .ToList();

            if (deletarTask.Any())
            {
                foreach (var resultado in deletarTask)
                {
                    // Each id overwrites Deletado and Mensagem, so the result shows only the last
                    // id's outcome. For example, ids [12, 15] where 12 succeeds and 15 fails end
                    // with Deletado false and the error for 15.
                    foreach (var id in resultado.UsuariosIds)
                    {
                        var obj2 = new { @object = "users", where = new { users = new { id = id } } };
                        try
                        {
                            var equipamentoItem = equipamentos[resultado.HardwarelessIndex - 1];
                            var response = await _http.DeletarObjetoAsync(obj2, equipamentoItem);

                            // The delete went to this terminal alone, so its reply is the only
                            // entry; an empty list is reported as having no reply.
                            if (response.Count > 0)
                            {
                                var delResp = response[0];
                                if (delResp.Success)
                                {
                                    resultado.Deletado = true;
                                    resultado.Mensagem = $"Usuário deletado com sucesso (ID: {id})";
                                }
                                else
                                {
                                    resultado.Deletado = false;
                                    resultado.Mensagem = $"Erro ao deletar: {delResp.Message}";
                                }
                            }
                            else
                            {
                                resultado.Deletado = false;
                                resultado.Mensagem = "Erro: Resposta do equipamento não encontrada";
                            }
                        }
                        catch (Exception ex)
                        {
                            resultado.Deletado = false;
                            resultado.Mensagem = $"Erro ao deletar: {ex.Message}";
                        }
                    }
                }
            }
            return resultados;
        }

        /// <summary>
        /// Wipes photos and then all user and access-control objects from one terminal. Unlike the
        /// bulk create, it does not refuse a disabled terminal.
        /// </summary>
        public async Task<bool> DeletarTodosUsuariosAsync(int equipamentoId)
        {
            var equipamento = await _equipamentoRepo.GetByIdAsync(equipamentoId);
            if (equipamento == null)
            {
                await _logger.LogErroAsync("USUARIO", $"Hardwareless com ID {equipamentoId} não encontrado.");
                throw new Exception($"Hardwareless com ID {equipamentoId} não encontrado.");
            }
            try
            {
                // The steps run in this order, and the first exception stops the rest, leaving
                // later object types in place.
                await _http.DeletarFotosAsync(equipamento);

                await _http.DeletarObjetoAsync(new { @object = "users" }, equipamento);

                await _http.DeletarObjetoAsync(new { @object = "access_rules" }, equipamento);

                await _http.DeletarObjetoAsync(new { @object = "time_zones" }, equipamento);

                await _http.DeletarObjetoAsync(new { @object = "user_access_rules" }, equipamento);

                await _http.DeletarObjetoAsync(new { @object = "access_rule_time_zones" }, equipamento);

                await _http.DeletarObjetoAsync(new { @object = "portal_access_rules" }, equipamento);

                await _http.DeletarObjetoAsync(new { @object = "time_spans" }, equipamento);

                await _http.DeletarObjetoAsync(new { @object = "groups" }, equipamento);

                await _http.DeletarObjetoAsync(new { @object = "user_groups" }, equipamento);

                await _http.DeletarObjetoAsync(new { @object = "group_access_rules" }, equipamento);
                // The replies of the delete calls are not inspected, so true means only that no
                // call threw.
                return true;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("USUARIO", $"Erro geral ao deletar todos os usuários do equipamento {equipamentoId}: {ex.Message}", ex);
                // The error is logged and then rethrown, so callers still see the failure.
                throw;
            }
        }
    }
}
