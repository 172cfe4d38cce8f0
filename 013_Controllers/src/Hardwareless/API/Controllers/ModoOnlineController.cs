/*
 * Receives callbacks from access-control devices working in online mode and passes them to the
 * online-mode service. A liveness call always answers that the session is valid. An identification
 * call arrives as a URL-encoded form body, is parsed by hand into an identification event, and the
 * service's access decision is returned as the response. A door-sensor notification marks a
 * pending passage as confirmed once the sensor reports the door open. Only the first two actions
 * catch exceptions, logging them and returning 500 with the exception message.
 */
using Hardwareless.Application.DTOs;
using Hardwareless.Application.Interfaces;
using Hardwareless.Application.Messages.Requests;
using Hardwareless.Application.Messages.Responses;
using Hardwareless.Domain.Interfaces;
using Hardwareless.Infra.Settings;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System.Text;

namespace Hardwareless.API.Controllers;

/// <summary>
/// Kept out of the API explorer, so these device endpoints do not appear in generated API
/// descriptions.
/// </summary>
[ApiExplorerSettings(IgnoreApi = true)]
[ApiController]
[Route("api/")]
public class ModoOnlineController : ControllerBase
{
    private readonly IModoOnlineService _service;
    private readonly IFileLoggerService _logger;
    /// <summary>
    /// System name read once from settings; it picks the ResNumero value stamped on confirmed
    /// passages.
    /// </summary>
    private readonly string sistema;

    public ModoOnlineController(IModoOnlineService service, IFileLoggerService logger, IOptions<ControlIdApiSettings> settings)
    {
        _service = service;
        _logger = logger;
        sistema = settings.Value.Sistema;
    }

    [HttpPost("ModoOnline/device_is_alive.fcgi")]

    public async Task<IActionResult> ValidarSessao(long device_id)
    {
        try
        {
            // The reply does not depend on device_id or any stored state.
            var response = new ValidaSessaoResponse { session_is_valid = true };

            return Ok(response);
        }
        catch (Exception ex)
        {
            await _logger.LogErroAsync("SESSAO", "Erro ao validar sessão.", ex);

            return StatusCode(500, new { error = ex.Message });
        }
    }

    [HttpPost("ModoOnline/new_user_identified.fcgi")]

    public async Task<IActionResult> NewUserIdentified()
    {
        string ipOrigem = HttpContext.Connection.RemoteIpAddress?.ToString() ?? "UNKNOWN";

        try
        {
            // Buffering makes the body seekable so its position can be reset once it has been
            // read.
            Request.EnableBuffering();

            // leaveOpen keeps Request.Body usable after the reader is disposed; the encoding may
            // be switched by a byte order mark.
            using var reader = new StreamReader(Request.Body, Encoding.UTF8, true, -1, leaveOpen: true);

            string body = await reader.ReadToEndAsync();
            // Rewinds so anything else that reads the body later sees it from the start.
            Request.Body.Position = 0;

            var dict = new Dictionary<string, string>();

            if (!string.IsNullOrEmpty(body))
            {
                // Splits pairs on '&' and key from value on '='; a pair with no '=' or with more
                // than one is skipped, and a repeated key keeps its last value. For example
                // "user_id=12&user_name=x%20y" yields user_id "12" and user_name "x y".
                foreach (var part in body.Split('&'))
                {
                    var kv = part.Split('=');
                    if (kv.Length == 2)
                        dict[Uri.UnescapeDataString(kv[0])] = Uri.UnescapeDataString(kv[1]);
                }
            }

            // Missing text fields become empty strings; numeric fields that are missing or not
            // parseable become 0.
            var evento = new EventoNovoUsuarioIdenficado
            {
                block_read_data = dict.GetValueOrDefault("block_read_data", ""),
                block_read_error = int.TryParse(dict.GetValueOrDefault("block_read_error"), out var v1) ? v1 : 0,
                card_value = dict.GetValueOrDefault("card_value", ""),
                device_id = dict.GetValueOrDefault("device_id", ""),
                duress = int.TryParse(dict.GetValueOrDefault("duress"), out var v2) ? v2 : 0,
                @event = int.TryParse(dict.GetValueOrDefault("event"), out var v3) ? v3 : 0,
                identifier_id = dict.GetValueOrDefault("identifier_id", ""),
                log_type_id = int.TryParse(dict.GetValueOrDefault("log_type_id"), out var v4) ? v4 : 0,
                password = dict.GetValueOrDefault("password", ""),
                pin_value = dict.GetValueOrDefault("pin_value", ""),
                portal_id = dict.GetValueOrDefault("portal_id", ""),
                qrcode_value = dict.GetValueOrDefault("qrcode_value", ""),
                registration = dict.GetValueOrDefault("registration", ""),
                remote_interlock_state = dict.GetValueOrDefault("remote_interlock_state", ""),
                time = long.TryParse(dict.GetValueOrDefault("time"), out var v6) ? v6 : 0,
                uhf_tag = dict.GetValueOrDefault("uhf_tag", ""),
                user_has_image = int.TryParse(dict.GetValueOrDefault("user_has_image"), out var v5) ? v5 : 0,
                user_id = dict.GetValueOrDefault("user_id", ""),
                user_name = dict.GetValueOrDefault("user_name", ""),
                uuid = dict.GetValueOrDefault("uuid", "")
            };

            // The source IP is passed along with the event.
            var resultado = await _service.ValidarAcesso(evento, ipOrigem);

            return Ok(resultado);
        }
        catch (Exception ex)
        {
            await _logger.LogErroAsync("ACESSO", "Erro ao gravar log acesso.", ex);
            return StatusCode(500, new { error = ex.Message });
        }
    }

    [HttpPost("notifications/secbox")]
    public async Task<IActionResult> SensorPorta([FromBody] SecboxNotification obj)
    {
        string ipOrigem = HttpContext.Connection.RemoteIpAddress?.ToString() ?? "UNKNOWN";

        // The service is asked only when the door reports open; it returns true and a log entry
        // for this source IP when there is a passage to confirm.
        if (obj.Secbox.Open && _service.ConfirmarPassagemSensor(ipOrigem, out var logAcesso))
        {
            // Time is required on this path. The Unix seconds become a zero-offset date and time,
            // so the stored date and time are in UTC.
            var time = (DateTimeOffset.FromUnixTimeSeconds(obj.Time!.Value)).DateTime;

            logAcesso.LacData = time.ToString("yyyyMMdd");
            logAcesso.LacHora = time.ToString("HHmmss");
            logAcesso.ResNumero = sistema == "TCONNECT" ? (short)2 : (short)2004;

            await _service.ConfirmarPassagem(logAcesso);
        }

        // Answers 200 whether or not a passage was confirmed.
        return Ok();
    }
}
