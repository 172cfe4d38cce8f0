/*
 * Exposes HTTP endpoints that list, fetch, create, update and delete Hardwareless equipment
 * records and look them up by PIN. All data work is handed to the injected IHardwarelessService.
 * Each action wraps its service call in try/catch. On failure it logs to IFileLoggerService under
 * the "HARDWARE" category and answers 500 with the exception message in the body. Create and
 * Delete also log success. Create points its 201 Location header at the Get action so a client can
 * fetch the new record by id.
 */
using Hardwareless.Application.Interfaces;
using Hardwareless.Application.Interfaces.ControlID;
using Hardwareless.Domain.Entities;
using Microsoft.AspNetCore.Mvc;

namespace Hardwareless.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    [Produces("application/json")]
    public class HardwarelessController : ControllerBase
    {
        /// <summary>
        /// Scoped per request by Program.cs; every lookup, write and PIN query in this controller
        /// goes through it.
        /// </summary>
        private readonly IHardwarelessService _service;
        private readonly IFileLoggerService _logger;

        public HardwarelessController(IHardwarelessService service, IFileLoggerService logger)
        {
            _service = service;
            _logger = logger;
        }

        /// <summary>
        /// Retorna equipamentos Hardwareless
        /// </summary>
        /// <param name="id">ID do equipamento (opcional - se não informado retorna todos)</param>
        /// <param name="empNumero">Numero da Empresa</param>
        [HttpGet]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status404NotFound)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> Get(int? id = null, string? empNumero = null)
        {
            // One action serves both single and list queries, chosen by the query string:
            // api/Hardwareless?id=5 takes the single-item path, api/Hardwareless?empNumero=12
            // takes the list path.
            try
            {
                // Se ID foi informado, busca apenas um equipamento
                if (id.HasValue)
                {
                    // empNumero is ignored on this path; only the id narrows the lookup.
                    var equipamento = await _service.BuscarPorIdComDetalhesAsync(id.Value);
                    if (equipamento == null)
                    {
                        // The id is interpolated into the message, e.g. id 7 gives "Hardwareless 7
                        // não encontrado".
                        return NotFound(new { message = $"Hardwareless {id} não encontrado" });
                    }
                    return Ok(equipamento);
                }

                // Sem ID, retorna todos
                var equipamentos = await _service.ListarTodosComDetalhesAsync(empNumero);
                // Whatever the service returns for empNumero, including null or an empty
                // collection, is sent with 200; this path has no 404.
                return Ok(equipamentos);
            }
            catch (Exception ex)
            {
                // Both the single and list paths share this handler, so the log text does not say
                // which one failed.
                await _logger.LogErroAsync("HARDWARE", "Erro ao buscar equipamento(s)", ex);
                return StatusCode(500, new { error = ex.Message });
            }
        }

        /// <summary>
        /// Cria um novo equipamento Hardwareless
        /// </summary>
        /// <param name="request">Dados do equipamento</param>
        [HttpPost]
        [ProducesResponseType(StatusCodes.Status201Created)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> Create([FromBody] Hardwareless.Domain.Entities.Hardwareless request)
        {
            try
            {
                // The returned entity, not the request body, supplies the Id and Descricao used in
                // the log line and the Location header, so the service must return the stored
                // record with its assigned Id.
                var equipamentoCriado = await _service.CriarAsync(request);

                // Log de sucesso
                await _logger.LogAsync("HARDWARE",
                    $"Hardwareless cadastrado com sucesso - ID: {equipamentoCriado.Id}, Nome: {equipamentoCriado.Descricao}");

                // Get takes id from the query string rather than the route, so the generated
                // Location looks like api/Hardwareless?id=12.
                return CreatedAtAction(
                    nameof(Get),
                    new { id = equipamentoCriado.Id },
                    new
                    {
                        equipamento = equipamentoCriado,
                        message = "Hardwareless criado com sucesso"
                    });
            }
            catch (Exception ex)
            {
                // Log de erro
                await _logger.LogErroAsync("HARDWARE",
                    $"Erro ao cadastrar equipamento: {request.Descricao}", ex);

                return StatusCode(500, new { error = ex.Message });
            }
        }

        /// <summary>
        /// Atualiza um equipamento Hardwareless
        /// </summary>
        /// <param name="id">ID do equipamento</param>
        /// <param name="equipamento">Dados atualizados do equipamento</param>
        [HttpPut("{id}")]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status400BadRequest)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> Update(int id, [FromBody] Hardwareless.Domain.Entities.Hardwareless equipamento)
        {
            try
            {
                // Route id and body Id must match; e.g. PUT api/Hardwareless/3 with body Id 4
                // returns 400 before the service is called.
                if (id != equipamento.Id)
                {
                    return BadRequest(new { error = "ID da rota não corresponde ao ID do equipamento" });
                }

                // The service result is echoed under "equipamento"; there is no not-found branch,
                // so a missing record shows up only through the service's return value or an
                // exception.
                var resultado = await _service.AtualizarAsync(equipamento);

                return Ok(new
                {
                    equipamento = resultado,
                    message = "Hardwareless atualizado com sucesso"
                });
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("HARDWARE", "Erro ao atualizar equipamento", ex);
                return StatusCode(500, new { error = ex.Message });
            }
        }

        /// <summary>
        /// Deleta um equipamento Hardwareless (soft delete)
        /// </summary>
        /// <param name="id">ID do equipamento</param>
        [HttpDelete("{id}")]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> Delete(int id)
        {
            try
            {
                // Logging before the service call records the attempt even when deletion then
                // throws.
                await _logger.LogAsync("HARDWARE", $"Deletando equipamento - ID: {id}");

                // Completing without an exception counts as success; any failure the service
                // reports must arrive as an exception to become a 500.
                await _service.DeletarAsync(id);

                // Log de sucesso
                await _logger.LogAsync("HARDWARE", $"Hardwareless deletado com sucesso - ID: {id}");

                return Ok(new { message = "Hardwareless deletado com sucesso" });
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("HARDWARE", $"Erro ao deletar equipamento: {id}", ex);
                return StatusCode(500, new { error = ex.Message });
            }
        }

        /// <summary>
        /// Busca equipamentos de acesso pelo PIN do equipamento
        /// </summary>
        /// <param name="pin">Pin do equipamento (endpoint)</param>
        [HttpGet("acesso-por-pin/{pin}")]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status400BadRequest)]
        [ProducesResponseType(StatusCodes.Status500InternalServerError)]
        public async Task<IActionResult> GetAcessoPorPin(string pin)
        {
            // This check runs outside the try block and is not logged; a whitespace-only segment
            // such as "%20" yields 400 here.
            if (string.IsNullOrWhiteSpace(pin))
            {
                return BadRequest(new { error = "PIN não informado" });
            }

            try
            {
                // The result goes back unchanged with 200, even when no equipment matches the PIN.
                var equipamentos = await _service.BuscarPorPinComAcessoAmbienteAsync(pin);
                return Ok(equipamentos);
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("HARDWARE", $"Erro ao buscar equipamentos de acesso para o pin {pin}", ex);
                return StatusCode(500, new { error = ex.Message });
            }
        }
    }
}
