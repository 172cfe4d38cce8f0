/*
 * Exposes user management for the devices: creating one person or every person on a device,
 * looking a person up by PIN, and deleting one person or every user on a device. Each action hands
 * the work to the user service, which returns one result per device or per person, and then
 * condenses those results into counts and a per-item list for the response. Bulk creation first
 * calls the bulk-delete action in this controller and only goes on when that returns 200, so a
 * device is emptied before it is filled again. Every action turns an exception into a logged error
 * and a 500 response carrying the exception message.
 */
using Hardwareless.Application.Interfaces;
using Hardwareless.Application.Interfaces.ControlID;
using Hardwareless.Application.Messages.Responses;
using Microsoft.AspNetCore.Mvc;
using System.Text.Json;

namespace Hardwareless.API.Controllers;

[ApiController]
[Route("api/[controller]")]
[Produces("application/json")]
public class UsuariosController : ControllerBase
{
    private readonly IUsuarioService _service;
    private readonly IFileLoggerService _logger;

    public UsuariosController(IUsuarioService service, IFileLoggerService logger)
    {
        _service = service;
        _logger = logger;
    }

    [HttpPost("pessoa/{pin}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> CriarUsuario(string pin)
    {
        try
        {
            // A blank PIN is rejected with 400 before the service is called.
            if (string.IsNullOrEmpty(pin))
            {
                await _logger.LogAsync("USUARIO", "Dados inválidos.");
                return BadRequest("Dados inválidos.");
            }

            var responses = await _service.CriarUsuarioAsync(pin);

            // A result counts as created only when its UsuarioId is positive; zero or negative
            // means that device failed.
            var criados = responses.Count(r => r.UsuarioId > 0);

            // For results with ids 5, 0 and 7: tipoRetorno is 1, 2 and 1, sucessos is true and
            // totalEquipamentos is 2. totalEquipamentos counts only successful devices, not every
            // device tried.
            var retorno = new
            {
                retorno = (object?)null,
                equipamentos = responses.Select(r => new
                {
                    hardwarelessId = r.HardwarelessId,
                    hardwarelessIp = r.HardwarelessIp,
                    usuarioId = r.UsuarioId,
                    mensagem = r.Mensagem,
                    tipoRetorno = r.UsuarioId > 0 ? 1 : 2
                }),
                sucessos = criados > 0,
                totalEquipamentos = criados
            };

            // The whole response is written to the log as JSON before it is returned.
            var json = JsonSerializer.Serialize(retorno);
            await _logger.LogAsync("USUARIO", json);

            return Ok(retorno);
        }
        catch (Exception ex)
        {
            await _logger.LogErroAsync("USUARIO", "Erro ao criar usuário.", ex);
            return StatusCode(500, new { error = ex.Message });
        }
    }

    [HttpPost("equipamento/{equipamentoId}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> CriarTodosUsuarios(int equipamentoId)
    {
        try
        {
            // Calls the delete action directly, which writes its own log entries. Any result other
            // than a 200 with a body, including its 500 responses, is returned unchanged and
            // nothing is created.
            var resultadoDelecao = await DeletarTodosUsuarios(equipamentoId);
            if (resultadoDelecao is not OkObjectResult)
                return resultadoDelecao;

            var responses = await _service.CriarTodosUsuariosAsync(equipamentoId);

            // UsuarioId above 0 means created and below 1 means error, so each person lands in
            // exactly one of the two counts. With 10 results of which 2 have id 0, totalCriados is
            // 8 and totalErros is 2.
            var totalCriados = responses.Count(r => r.UsuarioId > 0);
            var totalProcessados = responses.Count;
            var totalErros = responses.Count(r => r.UsuarioId < 1);

            await _logger.LogAsync(
                "USUARIOS",
                $"Usuários processados - Total: {totalProcessados}, Criados: {totalCriados}, Erros: {totalErros}"
            );

            var erros = responses.Where(r => r.UsuarioId < 1).Select(r => r.Mensagem).ToList();
            // Photo errors are gathered separately from creation errors, so a person who was
            // created can still appear here with their PIN.
            var errosFoto = responses.Where(r => r.ErroFoto != null).Select(r => new { r.PIN, r.ErroFoto }).ToList();

            return Ok(new
            {
                retorno = $"Processado com sucesso: {totalCriados} criados de {totalProcessados} pessoas",
                totalProcessados,
                totalCriados,
                totalErrosPessoas = totalErros,
                errosPessoas = erros,
                totalErrosFotos = errosFoto.Count,
                errosFotos = errosFoto
            });
        }
        catch (Exception ex)
        {
            await _logger.LogErroAsync("USUARIO", "Erro ao criar usuário.", ex);
            return StatusCode(500, new { error = ex.Message });
        }
    }

    [HttpGet("BuscarPorPin/{pin}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> BuscarUsuarioPorPin(string pin)
    {
        try
        {
            await _logger.LogAsync("USUARIO", "Buscando usuário por PIN - PIN: " + pin);

            var resultados = await _service.BuscarUsuarioPorPinAsync(pin);

            // cadastrado is true when at least one device has the PIN. The two counts always add
            // up to totalEquipamentos.
            var encontrados = resultados.Any(r => r.Cadastrado);
            var cadastrados = resultados.Count(r => r.Cadastrado);
            var naoCadastrados = resultados.Count(r => !r.Cadastrado);

            var retorno = new
            {
                pin = pin,
                cadastrado = encontrados,
                totalEquipamentos = resultados.Count,
                totalCadastrados = cadastrados,
                totalNaoCadastrados = naoCadastrados,
                devicesCadastrados = resultados
                    .Where(r => r.Cadastrado)
                    .Select(r => new
                    {
                        hardwarelessId = r.HardwarelessId,
                        hardwarelessDescricao = r.HardwarelessDescricao,
                        usuarioNome = r.UsuarioNome,
                        temFoto = r.TemFoto
                    })
            };

            return Ok(retorno);
        }
        catch (Exception ex)
        {
            await _logger.LogErroAsync("USUARIO", "Erro ao buscar usuário por PIN: " + pin, ex);
            return StatusCode(500, new { error = ex.Message });
        }
    }

    [HttpDelete("{pin}")]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> DeletarUsuario(string pin)
    {
        try
        {
            var responses = await _service.DeletarUsuarioAsync(pin);

            // Deleted and not-found are counted separately, so a device that is neither does not
            // appear in either count.
            var totalDeletados = responses.Count(r => r.Deletado);
            var totalNaoEncontrados = responses.Count(r => r.UsuarioNaoEncontrado);

            await _logger.LogAsync(
                "USUARIO",
                $"Envio de delete com sucesso - PIN: {pin} - Leitores encontrados: {totalDeletados}, não encontrados: {totalNaoEncontrados}"
            );

            return Ok(new
            {
                retorno = $"Processado com sucesso: {totalDeletados} deletado(s), {totalNaoEncontrados} não encontrado(s)",
                pin = pin,
                equipamentos = responses.Select(r => new
                {
                    hardwarelessIndex = r.HardwarelessIndex,
                    hardwarelessIp = r.HardwarelessIp,
                    deletado = r.Deletado,
                    usuarioNaoEncontrado = r.UsuarioNaoEncontrado,
                    usuariosIds = r.UsuariosIds,
                    mensagem = r.Mensagem
                })
            });
        }
        catch (Exception ex)
        {
            await _logger.LogErroAsync("USUARIO", "Erro ao deletar usuário: " + pin, ex);

            return StatusCode(500, new { error = ex.Message });
        }
    }

    /// <summary>
    /// No route template, so this answers DELETE on the controller route and binds equipamentoId
    /// from the query string.
    /// </summary>
    [HttpDelete]
    [ProducesResponseType(200)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> DeletarTodosUsuarios(int equipamentoId)
    {
        try
        {
            var result = await _service.DeletarTodosUsuariosAsync(equipamentoId);

            // A false result from the service gives a 500 with a fixed message; an exception gives
            // a 500 with the exception message.
            if (result)
            {
                await _logger.LogAsync("USUARIOS", "Usuários deletados com sucesso.");

                return Ok(new { retorno = $"Processado com sucesso."});
            }
            else
            {
                await _logger.LogErroAsync("USUARIOS", $"Erro ao deletar no equipamento de ID: {equipamentoId}");

                return StatusCode(500, new { error = "Erro ao deletar usuários." });
            }
        }
        catch (Exception ex)
        {
            await _logger.LogErroAsync("USUARIOS", $"Erro ao deletar usuários do equipamento de ID: {equipamentoId}", ex);

            return StatusCode(500, new { error = ex.Message });
        }
    }
}
