/*
 * Posts an EventoTConnect as camel-case JSON, with null properties left out, to a fixed local
 * endpoint, using the injected HttpClient. Send and response failures are written to the injected
 * logger under the "EVENTO" category, so the caller never sees them.
 */
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Hardwareless.Application.DTOs;
using Hardwareless.Application.Interfaces;

namespace Hardwareless.Application.Services;

public class EventoTConnectHttpService : IEventoTConnectHttpService
{
    private readonly HttpClient _client;
    private readonly IFileLoggerService _logger;

    public EventoTConnectHttpService(
        HttpClient client,
        IFileLoggerService logger
        )
    {
        _client = client;
        _logger = logger;
    }

    // JsonSerializerOptions compartilhado — instanciar a cada chamada bypassa o cache de reflexão interno do runtime.
    private static readonly JsonSerializerOptions _jsonOptions = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        WriteIndented = false
    };

    public async Task EnviarEventoAsync(EventoTConnect evento)
    {
        // Serialization runs outside the try, so an exception thrown here reaches the caller
        // instead of the log.
        var json = JsonSerializer.Serialize(evento, _jsonOptions);

        try
        {
            var url = "http://localhost:16000/Eventos/EventoExterno";

            using var request = new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            };

            using var response = await _client.SendAsync(request);

            if (!response.IsSuccessStatusCode)
            {
                // The body is read only on a non-success status, so the log entry carries the
                // server's error text next to the status code.
                var erroDetalhe = await response.Content.ReadAsStringAsync();
                var logErro = $"Erro API {url} | Status: {response.StatusCode} | Resposta: {erroDetalhe}";
                await _logger.LogErroAsync("EVENTO", logErro);
            }
        }
        catch (TaskCanceledException)
        {
            // This runs before the general handler, so any cancellation of the send, including an
            // HttpClient timeout, is logged as a timeout without exception details.
            await _logger.LogErroAsync("EVENTO", "TIMEOUT ao enviar evento para API");
        }
        catch (Exception ex)
        {
            await _logger.LogErroAsync("EVENTO", $"Falha crítica ao enviar para {"http://localhost:16000/Eventos/EventoExterno"}: {ex.Message}", ex);
        }
    }
}
