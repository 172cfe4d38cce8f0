/*
 * Handles uploading a license file, reading the active license and reading the machine identifier,
 * passing each request to ILicencaService. Every action catches any exception, logs it under the
 * "LICENCA" category with its message, and answers 500 carrying that message. Only the upload also
 * logs on success.
 */
using Hardwareless.Application.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace Hardwareless.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    [Produces("application/json")]
    public class LicencaController : ControllerBase
    {
        private readonly ILicencaService _licencaService;
        private readonly IFileLoggerService _logger;

        public LicencaController(
            ILicencaService licencaService,
            IFileLoggerService logger)
        {
            _licencaService = licencaService;
            _logger = logger;
        }

        /// <summary>
        /// Carrega uma licença via arquivo
        /// </summary>
        [HttpPost("carregar")]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status400BadRequest)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> CarregarLicenca(IFormFile arquivo)
        {
            try
            {
                // A missing form field and a zero-byte upload both stop here with 400, before any
                // stream is opened.
                if (arquivo == null || arquivo.Length == 0)
                {
                    return BadRequest(new { error = "Arquivo de licença não fornecido" });
                }

                // The service receives the upload stream and the file name with every ".lic"
                // removed, e.g. "filial01.lic" becomes "filial01". The log line below recomputes
                // the same stripped name.
                var licenca = await _licencaService.CarregarLicencaAsync(arquivo.OpenReadStream(), arquivo.FileName.Replace(".lic", ""));

                // QuantidadeEquipamentos is read from the returned license here, so the service
                // must return a non-null object on success.
                await _logger.LogAsync("LICENCA",
                    $"Licença carregada com sucesso: {arquivo.FileName.Replace(".lic", "")}, Quantidade: {licenca.QuantidadeEquipamentos}");

                return Ok(new
                {
                    message = "Licença carregada com sucesso",
                    licenca
                });
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("LICENCA", "Erro ao carregar licença: " + ex.Message, ex);
                return StatusCode(500, new { error = ex.Message });
            }
        }

        /// <summary>
        /// Obtém informações da licença ativa
        /// </summary>
        [HttpGet("detalhes")]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status404NotFound)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> ObterLicencaDetalhes()
        {
            try
            {
                var licenca = await _licencaService.ObterLicencaDetalhesAsync();

                // A null from the service means no active license and maps to 404. Any other value
                // is wrapped under a "licenca" property.
                if (licenca == null)
                {
                    return NotFound(new { message = "Nenhuma licença ativa no sistema" });
                }

                return Ok(new { licenca });
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("LICENCA", "Erro ao obter licença ativa: " + ex.Message, ex);
                return StatusCode(500, new { error = ex.Message });
            }
        }

        /// <summary>
        /// Obtem o ID da máquina (hash de 16 caracteres)
        /// </summary>
        [HttpGet("idServidor")]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> ObterIdMaquina()
        {
            try
            {
                // The value is passed through unchanged under "result"; no format check happens
                // here.
                var result = await _licencaService.ObterIdMaquinaAsync();

                return Ok(new
                {
                    message = "ID da máquina obtido com sucesso",
                    result
                });
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("LICENCA", $"Erro ao obter ID da máquina: {ex.Message}", ex);
                return StatusCode(500, new { error = ex.Message });
            }
        }
    }
}
