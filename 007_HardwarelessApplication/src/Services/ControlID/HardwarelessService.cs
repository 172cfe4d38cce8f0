/*
 * Manages access-control devices. It reads device records from the repository and caps listings at
 * the licensed device count. It calls each device over HTTP to report whether it answers and how
 * many users it holds. Creating or updating a device saves the record and its portal links first,
 * then pushes online-mode, relay, monitor, logo and clock settings through IHttpService; disabling
 * or deleting one first tries to switch online mode off on the device. Direct device calls rely on
 * _loginService.LoginAsync filling equipamento.Sessao, which every load_objects/destroy_objects
 * URL carries as its session parameter.
 */
using Microsoft.Extensions.Options;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using Hardwareless.Application.DTOs;
using Hardwareless.Application.Interfaces;
using Hardwareless.Application.Interfaces.ControlID;
using Hardwareless.Domain.Entities;
using Hardwareless.Domain.Interfaces;
using Hardwareless.Application.Messages.Responses;
using Hardwareless.Infra.Settings;

namespace Hardwareless.Application.Services.ControlID
{
    /// <summary>
    /// Unless their catch blocks stop them, timeout and network failures while configuring a device
    /// are logged instead of thrown, so saved database changes stay even when the device cannot be
    /// reached.
    /// </summary>
    public class HardwarelessService : IHardwarelessService
    {
        private readonly IHardwarelessRepository _repository;
        private readonly IHardwarelessLinkPortalAmbienteRepository _portalAmbienteRepository;
        private readonly IHttpService _httpService;
        private readonly ILoginService _loginService;

        /// <summary>
        /// Named client used only for the direct load_objects.fcgi and destroy_objects.fcgi calls;
        /// every other device call goes through _httpService.
        /// </summary>
        private readonly HttpClient _httpClient;
        private readonly IFileLoggerService _logger;
        /// <summary>
        /// Supplies MaxEnvioSimutaneoHardwares, the limit on how many devices
        /// ListarTodosComDetalhesAsync probes at once.
        /// </summary>
        private readonly ControlIdApiSettings _settings;
        private readonly ILicencaService _licencaService;

        /// <summary>
        /// Used when serializing request payloads. The anonymous types already use lowercase names,
        /// and the policy does not rename dictionary keys, so object type names in a where clause
        /// go out exactly as given.
        /// </summary>
        private static readonly JsonSerializerOptions _jsonCamelCase = new()
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase
        };

        /// <summary>
        /// Lets the user-count response bind to the lowercase properties of UsersCountResponse
        /// whatever casing the device returns.
        /// </summary>
        private static readonly JsonSerializerOptions _jsonCaseInsensitive = new()
        {
            PropertyNameCaseInsensitive = true
        };

        public HardwarelessService(
            IHardwarelessRepository repository,
            IHardwarelessLinkPortalAmbienteRepository portalAmbienteRepository,
            IHttpService httpService,
            ILoginService loginService,
            IHttpClientFactory httpClientFactory,
            IFileLoggerService logger,
            IOptions<ControlIdApiSettings> settings,
            ILicencaService licencaService)
        {
            _repository = repository;
            _portalAmbienteRepository = portalAmbienteRepository;
            _httpService = httpService;
            _loginService = loginService;
            // The name must match a client registered with the HTTP client factory; any timeout or
            // handler set on that registration applies to all direct device calls here.
            _httpClient = httpClientFactory.CreateClient("ControlIdApi");
            _logger = logger;
            _settings = settings.Value;
            _licencaService = licencaService;
        }

        /// <summary>
        /// Returns the first N records in repository order, where N is the licensed count. For
        /// example, with 10 stored and a license of 4, it returns 4, while the debug log still
        /// reports the untruncated total of 10.
        /// </summary>
        public async Task<List<Domain.Entities.Hardwareless>> BuscarTodosAsync()
        {
            await _logger.LogAsync("HARDWARE", "Buscando todos os equipamentos");
            
            // A licensed count of zero or less makes Take yield an empty list.
            var quantidade = await _licencaService.ObterQuantidadeEquipamentosPermitidosAsync();
            var result = await _repository.GetAllAsync();
            
            await _logger.LogDebugAsync("HARDWARE", "BuscarTodosAsync", $"Total: {result.Count}");
            return result.Take(quantidade).ToList();
        }

        public async Task<Domain.Entities.Hardwareless?> BuscarPorIdAsync(int id)
        {
            await _logger.LogAsync("HARDWARE", $"Buscando equipamento por ID: {id}");
            
            var result = await _repository.GetByIdAsync(id);
            
            await _logger.LogDebugAsync("HARDWARE", "BuscarPorIdAsync", result?.Id.ToString() ?? "null");
            return result;
        }

        /// <summary>
        /// Builds a live status row for every device, optionally restricted to one EmpNumero, and
        /// probes devices in parallel under a semaphore.
        /// </summary>
        public async Task<List<HardwarelessComDetalhesDto>> ListarTodosComDetalhesAsync(string? empNumero = null)
        {
            await _logger.LogAsync("HARDWARE", "Listando todos os equipamentos com detalhes");

            var quantidade = await _licencaService.ObterQuantidadeEquipamentosPermitidosAsync();
            var equipamentos = await _repository.GetAllAsync();

            // Aplicar filtro de empNumero se fornecido
            if (!string.IsNullOrWhiteSpace(empNumero))
            {
                // The filter runs before the license cap, so the cap counts only devices of the
                // requested EmpNumero.
                equipamentos = equipamentos.Where(e => e.EmpNumero == empNumero).ToList();
            }

            // Parallel tasks add results concurrently, so a thread-safe bag collects them; its
            // order is arbitrary and gets fixed by the final sort.
            var resultados = new System.Collections.Concurrent.ConcurrentBag<HardwarelessComDetalhesDto>();
            int maxSimultaneo = _settings.MaxEnvioSimutaneoHardwares;
            // Each probe holds one slot of this semaphore for the whole login and user-count
            // exchange. With a limit of 3 and 10 devices, at most 3 devices are contacted at any
            // moment.
            var semaphore = new SemaphoreSlim(maxSimultaneo);

            equipamentos = equipamentos.Take(quantidade).ToList();
            // The async lambda starts each task when Task.WhenAll enumerates the sequence, and
            // each task then waits for a free slot.
            var tarefas = equipamentos.Select(async equipamento =>
            {
                await semaphore.WaitAsync();
                try
                {
                    // Portals are not loaded for the list view, so every row carries an empty
                    // Portais list. ObterDetalhesHardwarelessAsync turns its own failures into
                    // status text, so one unreachable device does not fault WhenAll.
                    var dtoCompleto = await ObterDetalhesHardwarelessAsync(equipamento, new List<HardwarelessLinkPortalAmbiente>());
                    resultados.Add(dtoCompleto);
                }
                finally
                {
                    // Releasing in finally frees the slot even if the call throws, so the
                    // remaining tasks are not starved.
                    semaphore.Release();
                }
            });

            await Task.WhenAll(tarefas);

            await _logger.LogDebugAsync("HARDWARE", "ListarTodosComDetalhesAsync", $"Total: {resultados.Count}");
            return resultados.OrderBy(e => e.Ip).ToList();
        }

        /// <summary>
        /// Unlike the list, this path also loads the device's portal links into the result.
        /// </summary>
        public async Task<HardwarelessComDetalhesDto?> BuscarPorIdComDetalhesAsync(int id)
        {
            await _logger.LogAsync("HARDWARE", $"Buscando equipamento por ID com detalhes: {id}");
            
            var equipamento = await _repository.GetByIdAsync(id);

            if (equipamento == null)
            {
                await _logger.LogDebugAsync("HARDWARE", "BuscarPorIdComDetalhesAsync", "null");
                return null;
            }

            var portais = await _portalAmbienteRepository.GetByHardwarelessIdAsync(equipamento.Id);
            var result = await ObterDetalhesHardwarelessAsync(equipamento, portais);
            
            await _logger.LogDebugAsync("HARDWARE", "BuscarPorIdComDetalhesAsync", result.Id.ToString());
            return result;
        }

        /// <summary>
        /// Computes Online, QuantidadeUsuarios and MensagemStatus for one device. A disabled device
        /// is never contacted and reports Online false, 0 users and a null message.
        /// </summary>
        private async Task<HardwarelessComDetalhesDto> ObterDetalhesHardwarelessAsync(
            Domain.Entities.Hardwareless equipamento,
            List<HardwarelessLinkPortalAmbiente> portais)
        {
            bool online = false;
            int quantidadeUsuarios = 0;
            string? mensagemStatus = null;

            // Verifica se o equipamento está habilitado antes de fazer login
            if (equipamento.Habilitado)
            {
                try
                {
                    // LoginAsync is expected to store the session token in equipamento.Sessao; an
                    // empty session counts as a failed login even if LoginAsync returned true.
                    bool loginSucesso = await _loginService.LoginAsync(equipamento);
                    
                    if (loginSucesso && !string.IsNullOrEmpty(equipamento.Sessao))
                    {
                        // Online is set as soon as login succeeds. A later failure of the user
                        // query only changes the message, and the device stays online.
                        online = true;

                        try
                        {
                            // Usa POST pedindo apenas os IDs para melhor performance
                            string url = $"http://{equipamento.Ip}/load_objects.fcgi?session={equipamento.Sessao}";
                            // Serializes to {"object":"users","fields":["id"]}, so the device
                            // returns only user IDs rather than full records.
                            var payloadUsuarios = new { @object = "users", fields = new[] { "id" } };
                            var jsonContent = JsonSerializer.Serialize(payloadUsuarios, _jsonCamelCase);
                            
                            var content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
                            var response = await _httpClient.PostAsync(url, content);

                            // On a non-success status, the device stays online with 0 users and a
                            // null message, because no branch sets one.
                            if (response.IsSuccessStatusCode)
                            {
                                var responseJson = await response.Content.ReadAsStringAsync();
                                var usuariosResponse = JsonSerializer.Deserialize<UsersCountResponse>(
                                    responseJson, 
                                    _jsonCaseInsensitive
                                );
                                
                                // Conta apenas os usuários retornados (sem detalhes)
                                quantidadeUsuarios = usuariosResponse?.users?.Count ?? 0;
                                mensagemStatus = $"{quantidadeUsuarios} usuário(s) cadastrado(s)";
                            }
                        }
                        catch (TaskCanceledException)
                        {
                            mensagemStatus = "Online - Timeout ao buscar usuários";
                        }
                        catch (Exception ex)
                        {
                            mensagemStatus = $"Online - Erro ao buscar usuários: {ex.Message}";
                        }
                    }
                    else
                    {
                        mensagemStatus = "Offline - Não foi possível conectar";
                    }
                }
                catch (TaskCanceledException)
                {
                    online = false;
                    mensagemStatus = "Offline - Timeout na conexão";
                }
                catch (HttpRequestException ex)
                {
                    online = false;
                    mensagemStatus = $"Offline - Erro de rede: {ex.Message}";
                }
                catch (Exception ex)
                {
                    online = false;
                    mensagemStatus = $"Offline - {ex.Message}";
                }
            }

            // Copies the stored fields unchanged and adds the computed status; Portais is whatever
            // list the caller supplied.
            return new HardwarelessComDetalhesDto
            {
                Id = equipamento.Id,
                Descricao = equipamento.Descricao,
                Ip = equipamento.Ip,
                Usuario = equipamento.Usuario,
                Senha = equipamento.Senha,
                Habilitado = equipamento.Habilitado,
                Face = equipamento.Face,
                Proximidade = equipamento.Proximidade,
                QrCode = equipamento.QrCode,
                Template = equipamento.Template,
                IdModelo = equipamento.IdModelo,
                SecBox = equipamento.SecBox,
                Portais = portais,
                TempoRele = equipamento.TempoRele,
                IpServer = equipamento.IpServer,
                PortaServer = equipamento.PortaServer,
                Online = online,
                QuantidadeUsuarios = quantidadeUsuarios,
                MensagemStatus = mensagemStatus,
                EmpNumero = equipamento.EmpNumero
            };
        }

        // Classes auxiliares para deserializar a resposta da API
        private class UsersCountResponse
        {
            /// <summary>
            /// The lowercase names match the device's JSON directly; only the ID is read, so each
            /// element stays small.
            /// </summary>
            public List<UserIdOnly>? users { get; set; }
        }

        private class UserIdOnly
        {
            public long id { get; set; }
        }

        /// <summary>
        /// Enforces the license cap and IP uniqueness, saves the record and its portals, then
        /// configures the device when it is enabled and has a server address and port.
        /// </summary>
        public async Task<Domain.Entities.Hardwareless> CriarAsync(Domain.Entities.Hardwareless equipamento)
        {
            await _logger.LogAsync("HARDWARE", $"Criando novo equipamento: {equipamento.Descricao} (IP: {equipamento.Ip})");
            
            var quantidade = await _licencaService.ObterQuantidadeEquipamentosPermitidosAsync();
            var todosEquipamentos = await _repository.GetAllAsync();
            // Uses >=: with a license of 5 and 5 devices already stored, creating a sixth is
            // rejected.
            if (todosEquipamentos != null && todosEquipamentos.Count >= quantidade)
            {
                throw new Exception($"O limite de {quantidade} equipamentos foi atingido. Entre em contato com a Galrenix. Tel.: +55 11 5550-0199");
            }

            // IP uniqueness is an exact string comparison against all stored devices.
            var equipamentoExistente = todosEquipamentos?.FirstOrDefault(e => e.Ip == equipamento.Ip);

            if (equipamentoExistente != null)
            {
                throw new Exception($"Já existe um equipamento cadastrado com o IP {equipamento.Ip}");
            }

            // Força SecBox=false para modelo PoE (ID=3)
            if (equipamento.IdModelo == 3)
            {
                equipamento.SecBox = false;
                equipamento.Face = false;
                equipamento.Template = false;
                equipamento.Proximidade = false;
                equipamento.QrCode = false;
            }

            // Portals are saved separately through the portal repository, under the Id returned by
            // AddAsync.
            var portaisParaSalvar = equipamento.Portais;
            var equipamentoCad = await _repository.AddAsync(equipamento);

            if (equipamentoCad == null)
            {
                throw new Exception("Falha ao criar equipamento no banco de dados.");
            }

            // Salva os portais ambiente no banco (API local)
            if (portaisParaSalvar != null && portaisParaSalvar.Count > 0)
            {
                // An empty or null portal list skips the save here, whereas AtualizarAsync saves
                // any non-null list, including an empty one.
                await _portalAmbienteRepository.SavePortaisAsync(equipamentoCad.Id, portaisParaSalvar);
            }

            // Se o equipamento for habilitado, ativa o modo online
            if (equipamento.Habilitado &&
                !string.IsNullOrEmpty(equipamento.IpServer) &&
                equipamento.PortaServer > 0)
            {
                // This runs after the portal save because AtivarModoOnlineAsync reads the portals
                // back to set PassagemAuto.
                try
                {
                    // Passa o equipamento completo para evitar query adicional
                    await AtivarModoOnlineAsync(equipamentoCad.Id,
                                     equipamento.IpServer,
                                     equipamento.PortaServer,
                                     equipamento);

                    await _httpService.AtualizarLogo(equipamento);
                    await _httpService.AtualizarDataHoraAsync(equipamento);
                }
                catch (TaskCanceledException ex)
                {
                    await _logger.LogErroAsync("MODO ONLINE", $"Erro ao ativar modo online do equipamento ID {equipamentoCad?.Id}.", ex);
                }
                catch (HttpRequestException ex)
                {
                    await _logger.LogErroAsync("MODO ONLINE", $"Erro de rede ao ativar modo online do equipamento ID {equipamentoCad?.Id}.", ex);
                }
            }

            await _logger.LogDebugAsync("HARDWARE", "CriarAsync", equipamentoCad?.Id.ToString() ?? "null");
            return equipamentoCad!;
        }

        /// <summary>
        /// Saves changes to an existing device, then either reconfigures it or, if it has just been
        /// disabled, switches online mode off at its previous address.
        /// </summary>
        public async Task<Domain.Entities.Hardwareless> AtualizarAsync(Domain.Entities.Hardwareless equipamento)
        {
            var quantidade = await _licencaService.ObterQuantidadeEquipamentosPermitidosAsync();

            var todosEquipamentos = await _repository.GetAllAsync();
            // Uses > rather than >=, so updates stay allowed when the stored count equals the
            // license. With a license of 5, updates fail only once 6 or more records exist.
            if (todosEquipamentos != null && todosEquipamentos.Count > quantidade)
            {
                throw new Exception($"O limite de {quantidade} equipamento(s) foi atingido! " +
                    $"Entre em contato com a Galrenix. Tel.: +55 11 5550-0199");
            }
            var efHardwarelessEntity = await _repository.GetByIdAsync(equipamento.Id);
            
            if (efHardwarelessEntity == null)
            {
                throw new Exception($"Hardwareless com ID {equipamento.Id} não encontrado.");
            }

            // Guarda estado anterior
            bool modoOnlineEstavaAtivo = efHardwarelessEntity.Habilitado;
            string ipAnterior = efHardwarelessEntity.Ip;
            string usuarioAnterior = efHardwarelessEntity.Usuario;
            string senhaAnterior = efHardwarelessEntity.Senha;

            // Desanexa a entidade trackeada para permitir atualização
            await _repository.Detach(efHardwarelessEntity);

            // Força SecBox=false para modelo PoE (ID=3)
            if (equipamento.IdModelo == 3)
            {
                equipamento.SecBox = false;
                equipamento.Face = false;
                equipamento.Template = false;
                equipamento.Proximidade = false;
                equipamento.QrCode = false;
            }

            var portaisAtualizados = equipamento.Portais;
            // UpdateAsync receives the caller's instance; its result drives every later step.
            var equipamentoAlterado = await _repository.UpdateAsync(equipamento);

            // Atualiza os portais ambiente no banco (API local)
            if (portaisAtualizados != null)
            {
                // A non-null empty list is passed on as well, leaving the device with whatever
                // SavePortaisAsync stores for an empty set.
                await _portalAmbienteRepository.SavePortaisAsync(equipamentoAlterado.Id, portaisAtualizados);
            }

            // Se o equipamento for habilitado, ativa o modo online
            // Não tenta desativar o modo online no hardware anterior, pois pode estar offline ou mudou de IP
            if (equipamentoAlterado.Habilitado &&
                !string.IsNullOrEmpty(equipamentoAlterado.IpServer))
            {
                try
                {
                    // Passa o equipamento completo para evitar query adicional
                    await AtivarModoOnlineAsync(equipamentoAlterado.Id,
                                     equipamentoAlterado.IpServer,
                                     equipamentoAlterado.PortaServer,
                                     equipamentoAlterado);

                    await _httpService.AtualizarLogo(equipamentoAlterado);
                    await _httpService.AtualizarDataHoraAsync(equipamentoAlterado);
                }
                catch (TaskCanceledException ex)
                {
                    await _logger.LogErroAsync("MODO ONLINE", $"Erro ao ativar modo online do equipamento ID {equipamentoAlterado.Id}.", ex);
                }
                catch (HttpRequestException ex)
                {
                    await _logger.LogErroAsync("MODO ONLINE", $"Erro de rede ao ativar modo online do equipamento ID {equipamentoAlterado.Id}.", ex);
                }
            }
            // Se estava habilitado antes mas foi desabilitado agora, tenta desativar o modo online
            else if (!equipamentoAlterado.Habilitado && modoOnlineEstavaAtivo)
            {
                try
                {
                    // Cria objeto temporário com IP anterior para desativar no hardware correto
                    var equipamentoAnterior = new Domain.Entities.Hardwareless
                    {
                        Id = equipamentoAlterado.Id,
                        Ip = ipAnterior,
                        Usuario = usuarioAnterior,
                        Senha = senhaAnterior,
                        Habilitado = true
                    };
                   
                    // DesativarModoOnlineAsync logs and rethrows; the catches below log again and
                    // let the update complete.
                    await DesativarModoOnlineAsync(equipamentoAlterado.Id, equipamentoAnterior);
                }
                catch (TaskCanceledException ex)
                {
                    await _logger.LogErroAsync("MODO ONLINE", $"Timeout ao desativar modo online do equipamento ID {equipamentoAlterado.Id} durante atualização.", ex);
                }
                catch (HttpRequestException ex)
                {
                    await _logger.LogErroAsync("MODO ONLINE", $"Erro de rede ao desativar modo online do equipamento ID {equipamentoAlterado.Id}.", ex);
                }
                catch (Exception ex)
                {
                    await _logger.LogErroAsync("MODO ONLINE", $"Não foi possível desativar modo online do equipamento ID {equipamentoAlterado.Id}: {ex.Message}.", ex);
                }
            }

            return equipamentoAlterado;
        }

        /// <summary>
        /// Deletes a device after trying to switch its online mode off. Any failure on the device
        /// side is logged and the database delete still happens.
        /// </summary>
        public async Task<bool> DeletarAsync(int id)
        {
            // Only a missing record stops the delete; device errors never do.
            if (!await _repository.ExistsAsync(id))
            {
                throw new Exception($"Hardwareless com ID {id} não encontrado.");
            }

            // Desativa o modo online antes de deletar (para não deixar o hardware travado)
            try
            {
                // Loads the device by id. If the stored record is disabled, it returns without
                // contacting the device, and the next line still logs success.
                await DesativarModoOnlineAsync(id);
                await _logger.LogAsync("MODO ONLINE", $"Modo online desativado com sucesso no equipamento ID {id}");
            }
            catch (TaskCanceledException ex)
            {
                await _logger.LogErroAsync("MODO ONLINE", $"Timeout ao desativar modo online do equipamento ID {id} - Prosseguindo com exclusão", ex);
            }
            catch (HttpRequestException ex)
            {
                await _logger.LogErroAsync("MODO ONLINE", $"Erro de rede ao desativar modo online do equipamento ID {id} - Prosseguindo com exclusão", ex);
            }   
            catch (Exception ex)
            {
                await _logger.LogErroAsync("MODO ONLINE", $"Não foi possível desativar modo online do equipamento ID {id} - Prosseguindo com exclusão", ex);
            }

            // Returns true whenever the delete call itself does not throw.
            await _repository.DeleteAsync(id);
            return true;
        }

        /// <summary>
        /// Pushes the online-mode configuration to a device in a fixed sequence: enable online
        /// mode, configure it, set the relay for the model, then configure the monitor. It returns
        /// true or throws.
        /// </summary>
        private async Task<bool> AtivarModoOnlineAsync(
            int equipamentoId,
            string serverIp,
            int? serverPort,
            Domain.Entities.Hardwareless? equipamentoExistente = null)
        {
            // Se o equipamento já foi buscado, usa ele; caso contrário, busca no banco
            var equipamento = equipamentoExistente ?? await _repository.GetByIdAsync(equipamentoId);

            if (equipamento == null)
            {
                throw new Exception($"Hardwareless com ID {equipamentoId} não encontrado.");
            }

            await _httpService.AtivarModoOnline(equipamento);
            await _httpService.ConfigurarModoOnline(equipamento);
            
            // Read after the callers' portal saves, so PassagemAuto reflects the portals just
            // written. Only the portal with PortalId 1 counts; if it is missing, the value is
            // false.
            var portais = await _portalAmbienteRepository.GetByHardwarelessIdAsync(equipamento.Id);
            var portalEntrada = portais.FirstOrDefault(p => p.PortalId == 1);
            equipamento.PassagemAuto = portalEntrada?.PassagemAuto ?? false;

            // Model 1 gets the SecBox relay setup and model 2 the internal relay; any other model,
            // including 3, skips relay setup.
            if (equipamento.IdModelo == 1)
            {
                await _httpService.ConfigurarReleSecBox(equipamento);
            }
            else if (equipamento.IdModelo == 2)
            {
                await _httpService.ConfigurarReleInterno(equipamento, ativar: true);
            }

            await _httpService.ConfigurarMonitor(equipamento);

            return true;
        }

        /// <summary>
        /// Switches online mode off on one device. It returns true at once for a disabled entity,
        /// and otherwise logs and rethrows any failure from the device call.
        /// </summary>
        private async Task<bool> DesativarModoOnlineAsync(int equipamentoId, Domain.Entities.Hardwareless? equipamentoExistente = null)
        {
            // Se o equipamento já foi buscado, usa ele; caso contrário, busca no banco
            var equipamento = equipamentoExistente ?? await _repository.GetByIdAsync(equipamentoId);

            if (equipamento == null)
            {
                throw new Exception($"Hardwareless com ID {equipamentoId} não encontrado.");
            }

            // This early return is why AtualizarAsync builds its temporary entity with Habilitado
            // = true.
            if (!equipamento.Habilitado)
            {
                await _logger.LogAsync("MODO ONLINE", $"Modo online já está desativado no equipamento ID {equipamentoId}");
                return true;
            }

            try
            {
                await _httpService.DesativarModoOnline(equipamento!);
                await _logger.LogAsync("MODO ONLINE", $"Modo online desativado no equipamento ID {equipamentoId}");
            }
            catch (TaskCanceledException ex)
            {
                await _logger.LogErroAsync("MODO ONLINE", $"Timeout ao desativar modo online do equipamento ID {equipamentoId} (equipamento pode estar offline)", ex);
                throw; // Re-lança para que o chamador saiba que houve erro
            }
            catch (HttpRequestException ex)
            {
                await _logger.LogErroAsync("MODO ONLINE", $"Erro de rede ao desativar modo online do equipamento ID {equipamentoId}: {ex.Message}", ex);
                throw; // Re-lança para que o chamador saiba que houve erro
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("MODO ONLINE", $"Falha ao desativar modo online do equipamento ID {equipamentoId}: {ex.Message}", ex);
                throw; // Re-lança para que o chamador saiba que houve erro
            }

            return true;
        }

        /// <summary>
        /// Logs into one device and removes its time spans, user groups, access rules, time zones
        /// and users, returning how many of each were deleted.
        /// </summary>
        public async Task<LimparCadastrosResponse> LimparTodosCadastrosAsync(int equipamentoId)
        {
            var equipamento = await _repository.GetByIdAsync(equipamentoId);

            if (equipamento == null)
            {
                await _logger.LogErroAsync("USUARIOS", $"Hardwareless com ID {equipamentoId} não encontrado.");
                throw new Exception($"Hardwareless com ID {equipamentoId} não encontrado.");
            }

            var response = new LimparCadastrosResponse
            {
                HardwarelessId = equipamento.Id,
                HardwarelessDescricao = equipamento.Descricao,
                HardwarelessIp = equipamento.Ip,
                Online = false
            };

            try
            {
                // Faz login no equipamento
                var loginSucesso = await _loginService.LoginAsync(equipamento);

                // An empty session is treated as a failed login, because every later URL needs it.
                if (!loginSucesso || string.IsNullOrEmpty(equipamento.Sessao))
                {
                    throw new Exception("Não foi possível conectar ao equipamento. Hardwareless offline ou credenciais inválidas.");
                }

                response.Online = true;

                // Deleta usuários, grupos, regras de acesso e zonas de tempo
                response.TimeSpansDeletados = await DeletarTodosObjetosAsync(equipamento, "time_spans", preservarId1: true);
                response.UserGroupsDeletados = await DeletarTodosObjetosAsync(equipamento, "user_groups", preservarId1: true);
                response.AccessRulesDeletadas = await DeletarTodosObjetosAsync(equipamento, "access_rules", preservarId1: true);
                response.TimeZonesDeletados = await DeletarTodosObjetosAsync(equipamento, "time_zones", preservarId1: true);
                response.UsuariosDeletados = await DeletarTodosObjetosAsync(equipamento, "users", preservarId1: false);

                response.Mensagem = $"Todos os cadastros foram removidos com sucesso (preservados objetos padrão com ID 1)";
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("USUARIOS", $"Erro ao limpar cadastros: {ex.Message}", ex);
                response.Mensagem = $"Erro ao limpar cadastros: {ex.Message}";
                throw;
            }

            return response;
        }

        /// <summary>
        /// Lists every object of one type by ID, then destroys them one request at a time,
        /// returning how many deletions the device accepted.
        /// </summary>
        private async Task<int> DeletarTodosObjetosAsync(Domain.Entities.Hardwareless equipamento, string objetoTipo, bool preservarId1 = false)
        {
            try
            {
                // Busca todos os objetos do tipo (apenas os IDs)
                var url = $"http://{equipamento.Ip}/load_objects.fcgi?session={equipamento.Sessao}";
                var payload = new { @object = objetoTipo, fields = new[] { "id" } };
                var jsonContent = JsonSerializer.Serialize(payload, _jsonCamelCase);

                var response = await _httpClient.PostAsync(url, new StringContent(jsonContent, Encoding.UTF8, "application/json"));

                // A failed listing returns 0 rather than throwing.
                if (!response.IsSuccessStatusCode)
                {
                    await _logger.LogAsync("DADOS", $"Não foi possível buscar {objetoTipo}: {response.StatusCode}");
                    return 0;
                }

                var responseJson = await response.Content.ReadAsStringAsync();
                // The device answers with an object keyed by the type name, for example
                // {"user_groups":[{"id":1},{"id":4}]}; a missing key means nothing to delete.
                var jsonDocument = JsonDocument.Parse(responseJson);

                if (!jsonDocument.RootElement.TryGetProperty(objetoTipo, out var objetos))
                {
                    // Não há objetos desse tipo (array vazio ou chave ausente)
                    return 0;
                }

                // Extrai os IDs dos objetos (preservando ID=1 se necessário)
                var ids = new List<long>();
                // EnumerateArray and GetInt64 throw if the value is not an array of numeric IDs;
                // the outer catch logs that and rethrows.
                foreach (var objeto in objetos.EnumerateArray())
                {
                    if (objeto.TryGetProperty("id", out var idProp))
                    {
                        var id = idProp.GetInt64();

                        // Preserva objetos com ID=1 se preservarId1 = true (ex: grupo 1, regra 1)
                        if (preservarId1 && id == 1)
                        {
                            await _logger.LogAsync("DADOS", $"Preservando objeto padrão: {objetoTipo} com ID 1");
                            continue;
                        }

                        ids.Add(id);
                    }
                }

                if (ids.Count == 0)
                {
                    await _logger.LogAsync("DADOS", $"Nenhum objeto do tipo '{objetoTipo}' para deletar (todos preservados ou lista vazia)");
                    return 0;
                }

                await _logger.LogAsync("DADOS", $"Encontrados {ids.Count} objeto(s) do tipo '{objetoTipo}' para deletar");

                int deletados = 0;
                // All deletes reuse the session obtained by the caller's single login.
                var urlDestroy = $"http://{equipamento.Ip}/destroy_objects.fcgi?session={equipamento.Sessao}";

                // Payload dinâmico com o tipo de objeto
                foreach (var id in ids)
                {
                    try
                    {
                        // Serializes, for example, to
                        // {"object":"users","where":{"users":{"id":4}}}; the dictionary key keeps
                        // the exact type name.
                        var payloadDelete = new
                        {
                            @object = objetoTipo,
                            where = new Dictionary<string, object>
                            {
                                [objetoTipo] = new { id = id }
                            }
                        };

                        var jsonDelete = JsonSerializer.Serialize(payloadDelete, _jsonCamelCase);
                        var deleteResponse = await _httpClient.PostAsync(urlDestroy, new StringContent(jsonDelete, Encoding.UTF8, "application/json"));

                        // A rejected delete is logged with the device's response body and is
                        // simply not counted, so for IDs [4, 7] where 7 fails the method returns
                        // 1.
                        if (deleteResponse.IsSuccessStatusCode)
                        {
                            deletados++;
                        }
                        else
                        {
                            var errorContent = await deleteResponse.Content.ReadAsStringAsync();
                            await _logger.LogAsync("DADOS", $"Falha ao deletar {objetoTipo} ID {id}: {errorContent}");
                        }
                    }
                    catch (Exception ex)
                    {
                        await _logger.LogAsync("DADOS", $"Erro ao deletar {objetoTipo} ID {id}: {ex.Message}");
                    }
                }

                await _logger.LogAsync("DADOS", $"{deletados} objeto(s) do tipo '{objetoTipo}' deletados");
                return deletados;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("DADOS", $"Erro ao deletar {objetoTipo}: {ex.Message}", ex);
                throw;
            }
        }

        /// <summary>
        /// Returns ID, description and IP for devices the repository links to the given pin; no
        /// license cap is applied here.
        /// </summary>
        public async Task<List<HardwarelessAcessoPinDto>> BuscarPorPinComAcessoAmbienteAsync(string pin)
        {
            await _logger.LogAsync("HARDWARE", $"Buscando equipamentos de acesso para o pin {pin}");

            var equipamentos = await _repository.GetPorPinComAcessoAmbienteAsync(pin);

            // An empty repository result maps to an empty list.
            return equipamentos.Select(e => new HardwarelessAcessoPinDto
            {
                Id = e.Id,
                Descricao = e.Descricao,
                Ip = e.Ip
            }).ToList();
        }
    }
}
