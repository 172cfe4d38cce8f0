/*
 * Loads, validates and reads back encrypted licence files. CarregarLicencaAsync reads the uploaded
 * stream and decrypts it with the licence number as key. It then checks the system id and the
 * optional machine id, derives the equipment count and expiry, and stores only the encrypted text
 * and the number through the repository. The read methods fetch the active licence from the
 * repository and decrypt its stored content again with its stored number, so both must be saved
 * together unchanged for later reads to work. Failures are logged under the "LICENCA" category,
 * then rethrown or replaced by the default limit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Hardwareless.Application.DTOs;
using Hardwareless.Domain.Entities;
using Hardwareless.Domain.Interfaces;
using Hardwareless.Application.Interfaces;
using Hardwareless.Application.Services.Licenca;
using LicenseNew;

namespace Hardwareless.Application.Services
{
    /// <summary>
    /// Serviço de licenciamento do sistema.
    /// </summary>
    public class LicencaService : ILicencaService
    {
        /// <summary>
        /// Stores licence records and supplies the active one through GetActiveLicensaAsync, which
        /// is the record every read method decrypts.
        /// </summary>
        private readonly IHardwarelessLicenciamentoRepository _repository;
        /// <summary>
        /// LogAsync records progress messages and LogErroAsync records failures, in some cases with
        /// the exception attached.
        /// </summary>
        private readonly IFileLoggerService _logger;
        /// <summary>
        /// Default limit of 2 equipments, returned by ObterQuantidadeEquipamentosPermitidosAsync
        /// when there is no licence, the licence has expired or an error occurs. Other branches in
        /// this class write the literal 2, so changing this field alone does not change those
        /// results.
        /// </summary>
        private int quantidade = 2;

        /// <summary>
        /// Inicializa uma nova instância do serviço de licença.
        /// </summary>
        /// <param name="repository">Repositório de licenciamento.</param>
        /// <param name="logger">Serviço de log.</param>
        public LicencaService(
            IHardwarelessLicenciamentoRepository repository,
            IFileLoggerService logger)
        {
            _repository = repository;
            _logger = logger;
        }

        /// <summary>
        /// Carrega uma nova licença a partir de um arquivo criptografado.
        /// </summary>
        /// <param name="arquivo">Stream do arquivo de licença.</param>
        /// <param name="numeroLicenca">Número da licença para descriptografar o arquivo.</param>
        /// <returns>Informações da licença carregada.</returns>
        /// <exception cref="Exception">Quando ocorrer erro durante o processamento da licença.</exception>
        public async Task<LicencaInfoDto> CarregarLicencaAsync(Stream arquivo, string numeroLicenca)
        {
            // These checks run before the try block, so these two exceptions reach the caller
            // without being logged.
            if (arquivo == null)
            {
                throw new Exception("Arquivo de licença não fornecido");
            }

            // The licence number is the decryption key, so a null or empty value is rejected
            // before any reading starts.
            if (string.IsNullOrEmpty(numeroLicenca))
            {
                throw new Exception("Número de licença não fornecido");
            }

            // Any failure inside this block is logged once more by the catch and then rethrown.
            // This includes decryption, JSON parsing, id validation and the repository insert.
            try
            {
                await  _logger.LogAsync("LICENCA", $"Iniciando carregamento de licença: {numeroLicenca}");

                // Ler o conteúdo do arquivo
                using var reader = new StreamReader(arquivo);
                // The whole stream is read as text. Disposing the StreamReader at method end also
                // disposes the caller's stream, because the reader is built without leaveOpen.
                string conteudoArquivo = await reader.ReadToEndAsync();

                // Descriptografar o arquivo
                string jsonDescriptografado = Criptografia.Decrypt(conteudoArquivo, numeroLicenca);

                // Desserializar o JSON para obter quantidade de equipamentos e data de validade
                var options = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                };
                
                // Case-insensitive matching lets the JSON keys differ in letter case from the
                // DadosLicencaJson property names. A JSON body of literal null deserializes to
                // null, which the next check rejects.
                var dadosLicenca = JsonSerializer.Deserialize<DadosLicencaJson>(jsonDescriptografado, options);
                
                if (dadosLicenca == null)
                {
                    throw new Exception("Não foi possível desserializar os dados da licença");
                }

                // Validar campos obrigatórios
                var jsonDocument = JsonDocument.Parse(jsonDescriptografado);
                // The same decrypted text is parsed a second time as a document so that keys not
                // read through DadosLicencaJson, such as id_Sistema and dsc_IdServidor, can be
                // read by exact name. TryGetProperty is case-sensitive, unlike the deserializer
                // options above.
                var root = jsonDocument.RootElement;

                // Verificar o id_Sistema
                if (root.TryGetProperty("id_Sistema", out var idSistemaElement))
                {
                    // GetInt32 throws when the value is not a JSON number that fits in an int, and
                    // the outer catch logs and rethrows that exception. When the key is absent,
                    // the whole system check is skipped.
                    int idSistemaArquivo = idSistemaElement.GetInt32();
                    
                    // Validar se o id_Sistema é o esperado (102)
                    if (idSistemaArquivo != 102) // O id_Sistema correto deve ser 102
                    {
                        // The message carries both the expected and the found id, for example
                        // "Sistema esperado: [102], Sistema do arquivo: [5]".
                        string mensagem = $"Arquivo de licença não é compatível com este sistema. " +
                            $"Sistema esperado: [102], " +
                            $"Sistema do arquivo: [{idSistemaArquivo}]";
                        
                        // The message is logged here, and the same failure is logged again by the
                        // outer catch as the exception passes through it.
                        await _logger.LogErroAsync("LICENCA", mensagem);
                        throw new Exception(mensagem);
                    }
                    
                    // Reached only when id_Sistema is present and equals 102.
                    await _logger.LogAsync("LICENCA", $"ID do sistema validado com sucesso: [{idSistemaArquivo}]");
                }

                // Verificar o dsc_IdServidor (ID da máquina) se estiver presente
                string idMaquinaAtual = MachineIdService.ObterIdMaquina();
                // Stays null when the key is absent, when its value is JSON null, or when
                // GetString throws for a non-string value. Any of these cases turns the machine
                // check below off.
                string? idMaquinaLicenca = null;
                
                // GetString throws InvalidOperationException for numbers, objects and other
                // non-string kinds. The empty catch treats that the same as a missing id instead
                // of failing the load.
                try
                {
                    if (root.TryGetProperty("dsc_IdServidor", out var dscIdServidorElement))
                    {
                        idMaquinaLicenca = dscIdServidorElement.GetString();
                    }
                }
                catch
                {
                    // Se falhar ao ler o ID do servidor, consideramos como não presente
                }
                
                // Só valida o ID da máquina se ele estiver presente no arquivo
                if (!string.IsNullOrEmpty(idMaquinaLicenca))
                {
                    // The comparison is ordinal and ignores case, so "ABC-1" in the file matches
                    // "abc-1" returned by MachineIdService.
                    if (!idMaquinaLicenca.Equals(idMaquinaAtual, StringComparison.OrdinalIgnoreCase))
                    {
                        string mensagem = $"Falha na validação de ID de máquina. " +
                            $"ID do arquivo: [{idMaquinaLicenca}], " +
                            $"ID da máquina atual: [{idMaquinaAtual}]";
                        
                        // As with the system id, this failure is logged here and again by the
                        // outer catch.
                        await _logger.LogErroAsync("LICENCA", mensagem);
                        throw new Exception(mensagem);
                    }
                    
                    // Reached only when the file names a machine and it matches the current one.
                    await _logger.LogAsync("LICENCA", $"ID da máquina validado com sucesso: [{idMaquinaAtual}]");
                }
                
                // Extrair quantidade de equipamentos e data de validade de forma segura
                int quantidadeEquipamentos = 2; // Valor padrão
                // Remains null when no expiry can be derived, which the rest of the method reports
                // as no expiration.
                DateTime? dataValidade = null;
                
                // Primeiro tentamos na estrutura de módulos
                if (dadosLicenca.Modulos != null && dadosLicenca.Modulos.Any())
                {
                    // Takes the first module whose id_Modulo is 107, not the first module in the
                    // list, and gives null when no module matches. Parameters of any other module
                    // are never read.
                    var primeiroModulo = dadosLicenca.Modulos.FirstOrDefault(m => m.id_Modulo == 107);
                    
                    // A missing module 107 or a null parameter list leaves both the default count
                    // and the null date untouched.
                    if (primeiroModulo?.Parametros != null)
                    {
                        // Buscar parâmetro de quantidade (id_Parametro = 101)
                        var paramQuantidade = primeiroModulo.Parametros.FirstOrDefault(p => p.id_Parametro == 101);
                        // dsc_Valor must parse as an int. "10" yields 10, while "abc", an empty
                        // value or a missing parameter leaves the default 2.
                        if (paramQuantidade?.Valor != null && int.TryParse(paramQuantidade.Valor.dsc_Valor, out int qtd))
                        {
                            // Zero or negative counts are replaced with 2. For example, "0" gives
                            // 2 and "-3" gives 2.
                            quantidadeEquipamentos = qtd > 0 ? qtd : 2;
                        }
                        
                        // Buscar parâmetro de validade (id_Parametro = 104)
                        var paramValidade = primeiroModulo.Parametros.FirstOrDefault(p => p.id_Parametro == 104);
                        // Parameter 104 is read independently of parameter 101, so a licence may
                        // set either one, both or neither.
                        if (paramValidade?.Valor != null && !string.IsNullOrEmpty(paramValidade.Valor.dsc_Valor))
                        {
                            // The value must be exactly eight characters in the yyyyMMdd pattern.
                            // Anything else, such as "2095-03-12", leaves dataValidade null so the
                            // fallback below can apply.
                            string dataStr = paramValidade.Valor.dsc_Valor;
                            
                            // A data está no formato "yyyyMMdd" (ex: "20950312")
                            if (dataStr.Length == 8 && DateTime.TryParseExact(dataStr, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out DateTime dataValidadeLocal))
                            {
                                // Definir o horário no final do dia (23:59:00)
                                DateTime dataComHora = dataValidadeLocal.AddHours(23);
                                // Example: "20950312" becomes 12 March 2095, 23:59:00.
                                dataValidade = dataComHora.AddMinutes(59);
                            }
                        }
                    }
                }
                else
                {
                    // Se não for encontrado na estrutura de módulos, verificamos na estrutura original
                    if (dadosLicenca.QuantidadeEquipamentos.HasValue)
                    {
                        // This branch runs only when Modulos is null or empty. When modules exist
                        // but module 107 or parameter 101 is missing, QuantidadeEquipamentos is
                        // not consulted and the count stays 2. A non-positive value here also
                        // becomes 2.
                        quantidadeEquipamentos = dadosLicenca.QuantidadeEquipamentos.Value > 0 
                            ? dadosLicenca.QuantidadeEquipamentos.Value 
                            : 2;
                    }
                }
                
                // Fallback para data de validade na estrutura original se ainda não tiver sido obtida
                if (dataValidade == null && dadosLicenca.DataVencimento.HasValue)
                {
                    // Runs after either branch above, so DataVencimento fills the date whenever
                    // parameter 104 gave none, even if modules are present.
                    dataValidade = dadosLicenca.DataVencimento;
                }

                // Criar registro de licença
                var licenca = new HardwarelessLicenciamento
                {
                    NumeroLicenca = numeroLicenca,
                    ConteudoArquivo = conteudoArquivo
                };
                
                // Salvar no banco
                var licencaSalva = await _repository.AddAsync(licenca);
                
                // The count and date are only logged and returned. The stored record keeps just
                // the number and the encrypted text, so readers must decrypt again to recover
                // them.
                await _logger.LogAsync("LICENCA", $"Licença carregada com sucesso: {numeroLicenca}, Quantidade: {quantidadeEquipamentos}, Vencimento: {dataValidade?.ToString("yyyyMMdd") ?? "Sem expiração"}");
                
                // Id and number come from the entity returned by AddAsync, while the count and
                // date come from this parse. Expirada is true only when a date exists and it lies
                // before the current UTC time, so a licence without a date is never reported as
                // expired.
                return new LicencaInfoDto
                {
                    Id = licencaSalva.Id,
                    NumeroLicenca = licencaSalva.NumeroLicenca,
                    QuantidadeEquipamentos = quantidadeEquipamentos,
                    DataVencimento = dataValidade,
                    Expirada = dataValidade.HasValue && dataValidade.Value < DateTime.UtcNow
                };
            }
            catch (Exception ex)
            {
                // Logs the failure with the exception attached. The bare throw that follows keeps
                // the original exception type and stack trace for the caller.
                await  _logger.LogErroAsync("LICENCA", $"Erro ao carregar licença: {ex.Message}", ex);
                throw;
            }
        }

        /// <summary>
        /// Obtém a quantidade de equipamentos permitidos pela licença atual.
        /// </summary>
        /// <returns>Quantidade de equipamentos permitidos.</returns>
        public async Task<int> ObterQuantidadeEquipamentosPermitidosAsync()
        {
            // Unlike the other methods, every exception here is swallowed after logging, so
            // callers always receive a number.
            try
            {
                // Buscar licença ativa
                var licencaAtiva = await _repository.GetActiveLicensaAsync();
                
                // With no active record, the method returns the default limit without trying to
                // decrypt anything.
                if (licencaAtiva == null)
                {
                    await _logger.LogAsync("LICENCA", "Nenhuma licença ativa. Usando limite padrão de 2 equipamentos");
                    // Returns the field default of 2 rather than a literal, so this path follows
                    // any change to quantidade.
                    return quantidade; // Valor padrão
                }

                // Descriptografar conteúdo para obter a quantidade de equipamentos
                string jsonDescriptografado = Criptografia.Decrypt(licencaAtiva.ConteudoArquivo, licencaAtiva.NumeroLicenca);
                // Uses the same case-insensitive options as CarregarLicencaAsync so that both
                // methods read the same JSON in the same way.
                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                // There is no null check after deserializing, so the null-conditional Modulos
                // access below treats a null result as having no modules.
                var dadosLicenca = JsonSerializer.Deserialize<DadosLicencaJson>(jsonDescriptografado, options);

                // Extrair quantidade de equipamentos de forma segura
                int quantidadeEquipamentos = quantidade; // Valor padrão
                
                // Primeiro tentamos na estrutura de módulos
                if (dadosLicenca?.Modulos != null && dadosLicenca.Modulos.Any())
                {
                    // Uses the same module 107 and parameter 101 lookup as CarregarLicencaAsync.
                    // However, there is no DataVencimento or QuantidadeEquipamentos fallback, and
                    // no system or machine check on this path.
                    var primeiroModulo = dadosLicenca.Modulos.FirstOrDefault(m => m.id_Modulo == 107);
                    
                    if (primeiroModulo?.Parametros != null)
                    {
                        var paramQuantidade = primeiroModulo.Parametros.FirstOrDefault(p => p.id_Parametro == 101);
                        // For example, "25" yields 25, and any text that does not parse keeps the
                        // field default.
                        if (paramQuantidade?.Valor != null && int.TryParse(paramQuantidade.Valor.dsc_Valor, out int qtd))
                        {
                            // A parsed count of zero or less becomes 2, while a positive count
                            // replaces the default.
                            quantidadeEquipamentos = qtd > 0 ? qtd : 2;
                        }
                    }
                }

                // Verificar se a licença está expirada
                DateTime? dataValidade = extrairDataValidade(dadosLicenca);
                // The expiry from extrairDataValidade is compared with local DateTime.Now.
                // Example: "20950312" stays valid until 23:59:59 on that day, and after that the
                // default is returned whatever count the licence grants.
                if (dataValidade.HasValue && dataValidade.Value < DateTime.Now)
                {
                    await _logger.LogAsync("LICENCA", $"Licença expirada em {dataValidade}. Usando limite padrão de 2 equipamentos");
                    return quantidade; // Licença expirada, volta ao padrão
                }

                // Reached for an unexpired licence or one with no parseable expiry. The value is
                // the licence count or the default.
                return quantidadeEquipamentos;
            }
            catch (Exception ex)
            {
                // Covers decryption errors, invalid JSON and repository errors alike, and logs
                // each one with the exception attached.
                await _logger.LogErroAsync("LICENCA", $"Erro ao obter quantidade de equipamentos: {ex.Message}", ex);
                // Returns the field default, so an unreadable licence limits the caller to 2
                // equipments instead of failing.
                return quantidade; // Em caso de erro, retorna o padrão
            }
        }

        /// <summary>
        /// Extrai a data de validade da licença de forma segura.
        /// </summary>
        /// <param name="dadosLicenca">Dados da licença.</param>
        /// <returns>Data de validade ou null se não encontrada.</returns>
        private DateTime? extrairDataValidade(DadosLicencaJson dadosLicenca)
        {
            // Every missing step returns null, and a null argument is handled by the
            // null-conditional access. This method reads only parameter 104 of module 107 and has
            // no DataVencimento fallback.
            if (dadosLicenca?.Modulos == null)
                return null;
                
            // Uses the same module selection as the quantity lookup, so the count and the date
            // come from the same module.
            var primeiroModulo = dadosLicenca.Modulos.FirstOrDefault(m => m.id_Modulo == 107);
            
            if (primeiroModulo?.Parametros == null)
                return null;
                
            // Only parameter 104 is read. A missing parameter means the licence is treated as
            // having no expiry.
            var paramValidade = primeiroModulo.Parametros.FirstOrDefault(p => p.id_Parametro == 104);
            
            // A missing value object and an empty dsc_Valor both count as having no expiry date.
            if (paramValidade?.Valor == null || string.IsNullOrEmpty(paramValidade.Valor.dsc_Valor))
                return null;
                
            // The raw text must match yyyyMMdd exactly; no other formats are tried.
            string dataStr = paramValidade.Valor.dsc_Valor;
            
            // A data está no formato "yyyyMMdd" (ex: "20950312")
            if (dataStr.Length == 8 && DateTime.TryParseExact(dataStr, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out DateTime data))
            {
                // Definir o horário no final do dia (23:59:59)
                DateTime dataComHora = data.AddHours(23).AddMinutes(59).AddSeconds(59);
                // Example: "20950312" becomes 12 March 2095, 23:59:59, the last second of that
                // day.
                return dataComHora;
            }
            
            // A wrong length or an unparseable string such as "2095-03-12" gives null, which the
            // caller treats as no expiry.
            return null;
        }

        /// <summary>
        /// Obtém os detalhes completos da licença em formato JSON-like.
        /// </summary>
        /// <returns>Detalhes da licença ou null se não houver licença ativa.</returns>
        public async Task<LicencaDetalhesDto?> ObterLicencaDetalhesAsync()
        {
            // Failures are logged and rethrown here, so callers must handle exceptions. This
            // differs from the quantity method, which falls back to a default.
            try
            {
                // Buscar licença ativa
                var licencaAtiva = await _repository.GetActiveLicensaAsync();
                
                if (licencaAtiva == null)
                {
                    // Returns null without logging when no licence is active; callers must handle
                    // the null.
                    return null;
                }

                // Descriptografar conteúdo
                string jsonDescriptografado = Criptografia.Decrypt(licencaAtiva.ConteudoArquivo, licencaAtiva.NumeroLicenca);
                
                // Parse do JSON
                var jsonDocument = JsonDocument.Parse(jsonDescriptografado);
                // Invalid JSON throws JsonException and reaches the catch. id_Licenca in the
                // result comes from the JSON when present, otherwise from the stored record's Id.
                // dsc_NumeroLicenca always comes from the stored record.
                var root = jsonDocument.RootElement;

                // Extrair dados do JSON
                var dt_Criacao = root.TryGetProperty("dt_Criacao", out var dtCriacao) ? dtCriacao.GetString() ?? DateTime.UtcNow.ToString("yyyyMMdd") : DateTime.UtcNow.ToString("yyyyMMdd");
                // An absent key gives an empty string. A JSON null gives null here, which the
                // final object turns into an empty string.
                var dt_Validade = root.TryGetProperty("dt_Validade", out var dtValidade) ? dtValidade.GetString() : "";
                // Both an absent key and a JSON null fall back to the current UTC date in yyyyMMdd
                // form.
                var dt_Atualizacao = root.TryGetProperty("dt_Atualizacao", out var dtAtualizacao) ? dtAtualizacao.GetString() ?? DateTime.UtcNow.ToString("yyyyMMdd") : DateTime.UtcNow.ToString("yyyyMMdd");
                // The top-level ind_Status is read as a number, and GetInt32 throws if it is
                // written as a string. The client, module and parameter status fields are read as
                // strings instead, and GetString throws if they are numbers.
                var ind_Status = root.TryGetProperty("ind_Status", out var indStatus) ? indStatus.GetInt32() : 1;
                var dsc_Observacao = root.TryGetProperty("dsc_Observacao", out var dscObservacao) ? dscObservacao.GetString() ?? "Licença Hardwareless" : "Licença Hardwareless";
                // Defaults to 102 when absent. No compatibility check is made on this path.
                var id_Sistema = root.TryGetProperty("id_Sistema", out var idSistema) ? idSistema.GetInt32() : 102;
                // Falls back to Environment.MachineName, the host name, and not to the id from
                // MachineIdService that CarregarLicencaAsync compares.
                var dsc_IdServidor = root.TryGetProperty("dsc_IdServidor", out var dscIdServidor) ? dscIdServidor.GetString() ?? Environment.MachineName : Environment.MachineName;

                // Extrair dados do cliente
                ClienteDto? cliente = null;
                // Each client field falls back to an empty string when absent. GetString throws
                // for any field that is not a JSON string, which fails the whole request.
                if (root.TryGetProperty("cliente", out var clienteElement))
                {
                    // dt_Cadastro inherits dt_Criacao when absent or null. ind_Status defaults to
                    // "1".
                    cliente = new ClienteDto
                    {
                        dsc_CNPJ = clienteElement.TryGetProperty("dsc_CNPJ", out var cnpj) ? cnpj.GetString() : "",
                        dsc_RazaoSocial = clienteElement.TryGetProperty("dsc_RazaoSocial", out var razao) ? razao.GetString() ?? "EMPRESA MODELO" : "EMPRESA MODELO",
                        dsc_Email = clienteElement.TryGetProperty("dsc_Email", out var clienteEmail) ? clienteEmail.GetString() : "",
                        dsc_Telefone = clienteElement.TryGetProperty("dsc_Telefone", out var clienteTelefone) ? clienteTelefone.GetString() : "",
                        dsc_CEP = clienteElement.TryGetProperty("dsc_CEP", out var cep) ? cep.GetString() : "",
                        dsc_Logradouro = clienteElement.TryGetProperty("dsc_Logradouro", out var logradouro) ? logradouro.GetString() : "",
                        dsc_Numero = clienteElement.TryGetProperty("dsc_Numero", out var numero) ? numero.GetString() : "",
                        dsc_Bairro = clienteElement.TryGetProperty("dsc_Bairro", out var bairro) ? bairro.GetString() : "",
                        dsc_Cidade = clienteElement.TryGetProperty("dsc_Cidade", out var cidade) ? cidade.GetString() : "",
                        dsc_UF = clienteElement.TryGetProperty("dsc_UF", out var uf) ? uf.GetString() : "",
                        dsc_Pais = clienteElement.TryGetProperty("dsc_Pais", out var pais) ? pais.GetString() : "",
                        dsc_Observacao = clienteElement.TryGetProperty("dsc_Observacao", out var obsCliente) ? obsCliente.GetString() : "",
                        dt_Cadastro = clienteElement.TryGetProperty("dt_Cadastro", out var cadastro) ? cadastro.GetString() ?? dt_Criacao : dt_Criacao,
                        dt_Atualizacao = clienteElement.TryGetProperty("dt_Atualizacao", out var atualizacao) ? atualizacao.GetString() : "",
                        ind_Status = clienteElement.TryGetProperty("ind_Status", out var statusCliente) ? statusCliente.GetString() ?? "1" : "1"
                    };
                }
                else
                {
                    // Without a cliente object, a placeholder client is returned with only the
                    // corporate name, registration date and status filled in.
                    cliente = new ClienteDto
                    {
                        dsc_RazaoSocial = "EMPRESA MODELO",
                        dt_Cadastro = dt_Criacao,
                        ind_Status = "1"
                    };
                }

                // Extrair módulos e parâmetros
                var modulos = new List<ModuloDto>();
                // When modulos is missing or is not an array, the result carries an empty module
                // list.
                if (root.TryGetProperty("modulos", out var modulosElement) && modulosElement.ValueKind == JsonValueKind.Array)
                {
                    // Modules are kept in file order. A module without id_Modulo gets 0, and
                    // GetInt32 throws if the id is not numeric.
                    foreach (var moduloElement in modulosElement.EnumerateArray())
                    {
                        // Missing dates fall back to a fixed yyyyMMdd literal, and ind_Status
                        // defaults to "1".
                        var modulo = new ModuloDto
                        {
                            id_Modulo = moduloElement.TryGetProperty("id_Modulo", out var idModulo) ? idModulo.GetInt32() : 0,
                            dsc_NomeModulo = moduloElement.TryGetProperty("dsc_NomeModulo", out var nomeModulo) ? nomeModulo.GetString() ?? "" : "",
                            dsc_Observacao = moduloElement.TryGetProperty("dsc_Observacao", out var obsModulo) ? obsModulo.GetString() : "",
                            dsc_Versao = moduloElement.TryGetProperty("dsc_Versao", out var versao) ? versao.GetString() : "",
                            dt_Cadastro = moduloElement.TryGetProperty("dt_Cadastro", out var cadastroModulo) ? cadastroModulo.GetString() ?? "20250317" : "20250317",
                            dt_Atualizacao = moduloElement.TryGetProperty("dt_Atualizacao", out var atualizacaoModulo) ? atualizacaoModulo.GetString() ?? "20250317" : "20250317",
                            ind_Status = moduloElement.TryGetProperty("ind_Status", out var statusModulo) ? statusModulo.GetString() ?? "1" : "1",
                            parametros = new List<ParametroDto>()
                        };

                        // Extrair parâmetros de cada módulo
                        if (moduloElement.TryGetProperty("parametros", out var parametrosElement) && parametrosElement.ValueKind == JsonValueKind.Array)
                        {
                            // Parameters are read only when the module's parametros key holds an
                            // array. Otherwise the module keeps an empty list.
                            foreach (var parametroElement in parametrosElement.EnumerateArray())
                            {
                                // valor starts null and stays null when the parameter has no valor
                                // object.
                                var parametro = new ParametroDto
                                {
                                    id_Parametro = parametroElement.TryGetProperty("id_Parametro", out var idParametro) ? idParametro.GetInt32() : 0,
                                    dsc_Descricao = parametroElement.TryGetProperty("dsc_Descricao", out var descricao) ? descricao.GetString() ?? "" : "",
                                    dt_Cadastro = parametroElement.TryGetProperty("dt_Cadastro", out var cadastroParametro) ? cadastroParametro.GetString() ?? "" : "",
                                    dt_Atualizacao = parametroElement.TryGetProperty("dt_Atualizacao", out var atualizacaoParametro) ? atualizacaoParametro.GetString() ?? "" : "",
                                    ind_Status = parametroElement.TryGetProperty("ind_Status", out var statusParametro) ? statusParametro.GetString() ?? "1" : "1",
                                    valor = null
                                };

                                // Extrair valor do parâmetro
                                if (parametroElement.TryGetProperty("valor", out var valorElement))
                                {
                                    // id_Licenca falls back to the active record's Id, and the
                                    // other ids fall back to 0.
                                    parametro.valor = new ValorParametroDto
                                    {
                                        id_Valor = valorElement.TryGetProperty("id_Valor", out var idValor) ? idValor.GetInt32() : 0,
                                        id_Parametro = valorElement.TryGetProperty("id_Parametro", out var idParam) ? idParam.GetInt32() : 0,
                                        id_Licenca = valorElement.TryGetProperty("id_Licenca", out var idLicenca) ? idLicenca.GetInt32() : licencaAtiva.Id,
                                        id_Modulo = valorElement.TryGetProperty("id_Modulo", out var idModuloValor) ? idModuloValor.GetInt32() : 0,
                                        dsc_Valor = valorElement.TryGetProperty("dsc_Valor", out var valor) ? valor.GetString() ?? "" : "",
                                        dt_Cadastro = valorElement.TryGetProperty("dt_Cadastro", out var cadastroValor) ? cadastroValor.GetString() : "",
                                        dt_Atualizacao = valorElement.TryGetProperty("dt_Atualizacao", out var atualizacaoValor) ? atualizacaoValor.GetString() : "",
                                        Parametros = null
                                    };
                                }

                                // Parameters are appended in file order, so consumers see the same
                                // sequence as the decrypted JSON.
                                modulo.parametros.Add(parametro);
                            }
                        }

                        // Each module is added after its parameters have been collected.
                        modulos.Add(modulo);
                    }
                }

                // Extrair dados do cliente final
                ClienteFinalDto? clienteFinal = null;
                // Without a clienteFinal object, the else branch supplies placeholder values.
                if (root.TryGetProperty("clienteFinal", out var clienteFinalElement))
                {
                    // An empty ResponsavelDto is used when the Responsavel key is absent, so
                    // Responsavel is never null in this branch.
                    var responsavel = new ResponsavelDto();
                    // The key is matched with a capital R, and because TryGetProperty is
                    // case-sensitive, a lowercase "responsavel" is not found.
                    if (clienteFinalElement.TryGetProperty("Responsavel", out var respElement))
                    {
                        // Each contact field falls back to an empty string when absent.
                        responsavel = new ResponsavelDto
                        {
                            dsc_Email = respElement.TryGetProperty("dsc_Email", out var respEmail) ? respEmail.GetString() : "",
                            dsc_Telefone = respElement.TryGetProperty("dsc_Telefone", out var respTelefone) ? respTelefone.GetString() : "",
                            dsc_Nome = respElement.TryGetProperty("dsc_Nome", out var respNome) ? respNome.GetString() : ""
                        };
                    }

                    // The corporate name defaults to "industria modelo", dt_Cadastro defaults to
                    // "--" and ind_Status defaults to "1".
                    clienteFinal = new ClienteFinalDto
                    {
                        Responsavel = responsavel,
                        dsc_CNPJ = clienteFinalElement.TryGetProperty("dsc_CNPJ", out var cnpjFinal) ? cnpjFinal.GetString() : "",
                        dsc_RazaoSocial = clienteFinalElement.TryGetProperty("dsc_RazaoSocial", out var razaoFinal) ? razaoFinal.GetString() ?? "industria modelo" : "industria modelo",
                        dsc_Email = clienteFinalElement.TryGetProperty("dsc_Email", out var emailFinal) ? emailFinal.GetString() : "",
                        dsc_Telefone = clienteFinalElement.TryGetProperty("dsc_Telefone", out var telefoneFinal) ? telefoneFinal.GetString() : "",
                        dsc_CEP = clienteFinalElement.TryGetProperty("dsc_CEP", out var cepFinal) ? cepFinal.GetString() : "",
                        dsc_Logradouro = clienteFinalElement.TryGetProperty("dsc_Logradouro", out var logradouroFinal) ? logradouroFinal.GetString() : "",
                        dsc_Numero = clienteFinalElement.TryGetProperty("dsc_Numero", out var numeroFinal) ? numeroFinal.GetString() : "",
                        dsc_Bairro = clienteFinalElement.TryGetProperty("dsc_Bairro", out var bairroFinal) ? bairroFinal.GetString() : "",
                        dsc_Cidade = clienteFinalElement.TryGetProperty("dsc_Cidade", out var cidadeFinal) ? cidadeFinal.GetString() : "",
                        dsc_UF = clienteFinalElement.TryGetProperty("dsc_UF", out var ufFinal) ? ufFinal.GetString() : "",
                        dsc_Pais = clienteFinalElement.TryGetProperty("dsc_Pais", out var paisFinal) ? paisFinal.GetString() : "",
                        dsc_Observacao = clienteFinalElement.TryGetProperty("dsc_Observacao", out var obsClienteFinal) ? obsClienteFinal.GetString() : "",
                        dt_Cadastro = clienteFinalElement.TryGetProperty("dt_Cadastro", out var cadastroFinal) ? cadastroFinal.GetString() ?? "--" : "--",
                        dt_Atualizacao = clienteFinalElement.TryGetProperty("dt_Atualizacao", out var atualizacaoFinal) ? atualizacaoFinal.GetString() : "",
                        ind_Status = clienteFinalElement.TryGetProperty("ind_Status", out var statusFinal) ? statusFinal.GetString() ?? "1" : "1"
                    };
                }
                else
                {
                    // Placeholder end client with fixed contact values, used only when the licence
                    // JSON has no clienteFinal.
                    clienteFinal = new ClienteFinalDto
                    {
                        Responsavel = new ResponsavelDto
                        {
                            dsc_Email = "responsavel@empresa.example",
                            dsc_Telefone = "11 900000000",
                            dsc_Nome = "responsavel"
                        },
                        dsc_RazaoSocial = "industria modelo",
                        dt_Cadastro = "--",
                        ind_Status = "1"
                    };
                }

                // Montar o objeto final
                var licencaDetalhes = new LicencaDetalhesDto
                {
                    id_Licenca = root.TryGetProperty("id_Licenca", out var idLicencaJson) ? idLicencaJson.GetInt32() : licencaAtiva.Id,
                    id_Sistema = id_Sistema,
                    dsc_NumeroLicenca = licencaAtiva.NumeroLicenca,
                    dt_Criacao = dt_Criacao ?? DateTime.UtcNow.ToString("yyyyMMdd"),
                    dt_Validade = dt_Validade ?? "",
                    dsc_Observacao = dsc_Observacao,
                    dt_Atualizacao = dt_Atualizacao ?? DateTime.UtcNow.ToString("yyyyMMdd"),
                    ind_Status = ind_Status,
                    dsc_IdServidor = dsc_IdServidor,
                    cliente = cliente,
                    modulos = modulos,
                    clienteFinal = clienteFinal
                };

                // Logs only the licence number, not the decoded client data.
                await _logger.LogAsync("LICENCA", $"Licença detalhada obtida: {licencaAtiva.NumeroLicenca}");

                // Returned only after every section has been parsed. Any throwing Get call sends
                // control to the catch instead.
                return licencaDetalhes;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("LICENCA", $"Erro ao obter licença detalhes: {ex.Message}", ex);
                throw;
            }
        }

        /// <summary>
        /// Obtém o ID da máquina atual.
        /// </summary>
        /// <returns>Informações do ID da máquina.</returns>
        public async Task<MaquinaIdDto> ObterIdMaquinaAsync()
        {
            // Only the catch awaits anything. The returned id is the one that CarregarLicencaAsync
            // compares against dsc_IdServidor, paired here with the host name.
            try
            {
                // Any exception from MachineIdService is logged in the catch and then rethrown to
                // the caller.
                string idMaquina = MachineIdService.ObterIdMaquina();
                
                return new MaquinaIdDto
                {
                    IdMaquina = idMaquina,
                    NomeHost = Environment.MachineName
                };
            }
            catch (Exception ex)
            {
                // Logs the failure with the exception attached before rethrowing it unchanged.
                await _logger.LogErroAsync("LICENCA", $"Erro ao obter ID da máquina: {ex.Message}", ex);
                throw;
            }
        }
    }
} 
